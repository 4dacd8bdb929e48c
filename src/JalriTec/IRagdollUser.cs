using UnityEngine;

namespace JalriTec
{
    /// <summary>
    /// A character that the balls can throw into ragdoll.
    /// </summary>
    public interface IRagdollUser
    {
        RagdollManager RagdollManager { get; }
        // 忽略擊中
        bool IgnoreHit { get; set; }
        Bounds Bound { get; }
    }
}

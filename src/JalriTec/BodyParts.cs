namespace JalriTec
{
    /// <summary>
    /// The ragdoll's parts; each value is the part's index in RagdollManager.
    /// </summary>
    public enum BodyParts
    {
        None = -1,
        Hips,
        Spine,
        Head,
        LeftUpperArm,
        LeftLowerArm,
        RightUpperArm,
        RightLowerArm,
        LeftUpperLeg,
        LeftLowerLeg,
        RightUpperLeg,
        RightLowerLeg
    }
}

/*
 * Tests a layer by OR-ing in bit 1<<layer; the mask stays unchanged only when that bit is already
 * set.
 */
using UnityEngine;

namespace JalriTec
{   
    public static class Utils
    {
        #region Mask operation

        //遮罩操作
        public static bool DoesMaskContainsLayer(LayerMask mask, int layer)
        {
            return mask.value == (mask.value | 1 << layer);
        }
        #endregion //Mask operation
    }
}

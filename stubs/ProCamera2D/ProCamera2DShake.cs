// Stand-in for ProCamera2D's shake extension (Com.LuisPedroFonseca.ProCamera2D): nothing is
// rendered, so a shake does nothing.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DShake : MonoBehaviour
    {
        /// <summary>
        /// Shakes with the preset at index presetIndex; here it does nothing.
        /// </summary>
        public void Shake(int presetIndex)
        {
        }
    }
}

/*
 * An axis is the sum of the virtual axes registered under its name, or the engine's own axis.
 */
namespace CnControls
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public static class CnInputManager
    {
        private static readonly List<VirtualAxis> VirtualAxes = new List<VirtualAxis>();

        public static int TouchCount { get { return Input.touchCount; } }

        public static Touch GetTouch( int touchIndex )
        {
            return Input.GetTouch( touchIndex );
        }

        public static float GetAxis( string axisName )
        {
            // Sums every virtual axis registered under the name, so the Dpad's up and down arms,
            // both "Vertical", give 1 + 0 = 1 while up is held; the engine's axis is read only
            // when no virtual axis has that name, even if those present are all 0.
            List<VirtualAxis> axes = VirtualAxes.FindAll( axis => axis.Name == axisName );
            return axes.Count == 0 ? Input.GetAxis( axisName ) : axes.Sum( axis => axis.Value );
        }

        public static bool GetButton( string buttonName )
        {
            return Input.GetButton( buttonName );
        }

        public static void RegisterVirtualAxis( VirtualAxis virtualAxis )
        {
            VirtualAxes.Add( virtualAxis );
        }

        public static void UnregisterVirtualAxis( VirtualAxis virtualAxis )
        {
            // List.Remove takes out only the first matching entry.
            VirtualAxes.Remove( virtualAxis );
        }
    }
}

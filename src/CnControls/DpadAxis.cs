/*
 * One direction of a Dpad: a press sets its axis to AxisMultiplier until that pointer is released.
 */
namespace CnControls
{
    using UnityEngine;

    public class DpadAxis : MonoBehaviour
    {
        public string AxisName;
        public float AxisMultiplier = 1f;

        private VirtualAxis _virtualAxis;
        /// <summary>
        /// -1 means no pointer holds this arm.
        /// </summary>
        private int _lastPointerId = -1;

        public RectTransform RectTransform { get { return this.transform as RectTransform; } }

        private void OnEnable()
        {
            this._virtualAxis = new VirtualAxis( this.AxisName );
            CnInputManager.RegisterVirtualAxis( this._virtualAxis );
        }

        private void OnDisable()
        {
            // Removing the axis takes a disabled arm out of CnInputManager's sum.
            CnInputManager.UnregisterVirtualAxis( this._virtualAxis );
        }

        /// <summary>
        /// The point and camera are not used; the latest pointer to press owns the arm.
        /// </summary>
        public void Press( Vector2 screenPoint, Camera eventCamera, int pointerId )
        {
            this._virtualAxis.Value = this.AxisMultiplier;
            this._lastPointerId = pointerId;
        }

        /// <summary>
        /// Only the owning pointer clears it: after presses by pointers 1 then 2, TryRelease(1)
        /// does nothing and TryRelease(2) sets the axis to 0.
        /// </summary>
        public void TryRelease( int pointerId )
        {
            if( this._lastPointerId == pointerId )
            {
                this._virtualAxis.Value = 0f;
                this._lastPointerId = -1;
            }
        }
    }
}

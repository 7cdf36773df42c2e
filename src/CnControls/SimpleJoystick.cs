/*
 * Each axis is the drag's offset from the stick over MovementRange, clamped to -1..1.
 */
namespace CnControls
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class SimpleJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        /// <summary>
        /// The drag distance, in the same units as positions, that gives a full axis value of 1.
        /// </summary>
        public float MovementRange = 50f;
        public string HorizontalAxisName = "Horizontal";
        public string VerticalAxisName = "Vertical";
        public ControlMovementDirection JoystickMoveAxis = ControlMovementDirection.Both;

        protected VirtualAxis HorizintalAxis;
        protected VirtualAxis VerticalAxis;

        private void OnEnable()
        {
            this.HorizintalAxis = new VirtualAxis( this.HorizontalAxisName );
            this.VerticalAxis = new VirtualAxis( this.VerticalAxisName );
            CnInputManager.RegisterVirtualAxis( this.HorizintalAxis );
            CnInputManager.RegisterVirtualAxis( this.VerticalAxis );
        }

        private void OnDisable()
        {
            CnInputManager.UnregisterVirtualAxis( this.HorizintalAxis );
            CnInputManager.UnregisterVirtualAxis( this.VerticalAxis );
        }

        /// <summary>
        /// A press alone changes nothing; the axes move only on drag.
        /// </summary>
        public void OnPointerDown( PointerEventData eventData ) { }

        public virtual void OnDrag( PointerEventData eventData )
        {
            // The offset is measured from the stick's own position: with the stick at (900, 100),
            // a drag to (900, 150) gives (0, 50) / 50 = (0, 1), and one to (1000, 1000) gives (2,
            // 18), clamped to (1, 1).
            Vector2 offset = ( eventData.position - this.transform.position ) / this.MovementRange;
            // An axis left out of JoystickMoveAxis is held at 0 rather than keeping its last
            // value.
            this.HorizintalAxis.Value = ( this.JoystickMoveAxis & ControlMovementDirection.Horizontal ) != 0 ? Mathf.Clamp( offset.x, -1f, 1f ) : 0f;
            this.VerticalAxis.Value = ( this.JoystickMoveAxis & ControlMovementDirection.Vertical ) != 0 ? Mathf.Clamp( offset.y, -1f, 1f ) : 0f;
        }

        /// <summary>
        /// Release zeroes both axes, whatever the flags.
        /// </summary>
        public void OnPointerUp( PointerEventData eventData )
        {
            this.HorizintalAxis.Value = 0f;
            this.VerticalAxis.Value = 0f;
        }
    }
}

/*
 * Each drag sets the two axes to the pointer's delta; lifting the pointer sets them to 0.
 */
namespace CnControls
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class Touchpad : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public string HorizontalAxisName = "Horizontal";
        public string VerticalAxisName = "Vertical";

        private VirtualAxis _horizontalAxis;
        private VirtualAxis _verticalAxis;

        /// <summary>
        /// Nothing in this class reads or sets CurrentEventCamera.
        /// </summary>
        public Camera CurrentEventCamera { get; set; }

        private void OnEnable()
        {
            this._horizontalAxis = new VirtualAxis( this.HorizontalAxisName );
            this._verticalAxis = new VirtualAxis( this.VerticalAxisName );
            CnInputManager.RegisterVirtualAxis( this._horizontalAxis );
            CnInputManager.RegisterVirtualAxis( this._verticalAxis );
        }

        private void OnDisable()
        {
            CnInputManager.UnregisterVirtualAxis( this._horizontalAxis );
            CnInputManager.UnregisterVirtualAxis( this._verticalAxis );
        }

        /// <summary>
        /// A press alone leaves the axes as they are.
        /// </summary>
        public void OnPointerDown( PointerEventData eventData ) { }

        public void OnDrag( PointerEventData eventData )
        {
            // The axes take the raw per-event delta, not a value scaled to -1..1, and keep it
            // until the next drag or release, so anything reading them each frame sees the same
            // delta again until then.
            this._horizontalAxis.Value = eventData.delta.x;
            this._verticalAxis.Value = eventData.delta.y;
        }

        /// <summary>
        /// Any pointer's release zeroes both axes; no pointer id is checked.
        /// </summary>
        public void OnPointerUp( PointerEventData eventData )
        {
            this._horizontalAxis.Value = 0f;
            this._verticalAxis.Value = 0f;
        }
    }
}

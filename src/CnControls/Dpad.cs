/*
 * Routes screen presses to on-screen controls. Dpad hit-tests each press against its axes'
 * rectangles and sends releases to every axis by pointer id. The helper components poll touches
 * and the mouse every frame and call the Dpad or Touchpad pointer handlers directly, reusing one
 * PointerEventData that they overwrite before each call. A touch that begins or ends returns
 * early, so the mouse is checked only in frames where no touch was forwarded.
 */
namespace CnControls
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    /// <summary>
    /// A named float holder. Nothing here limits the value's range.
    /// </summary>
    public class VirtualAxis
    {
        public VirtualAxis( string name )
        {
            this.Name = name;
        }

        public string Name
        {
            get;
            set;
        }

        public float Value
        {
            get;
            set;
        }
    }

    public class Dpad : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public DpadAxis[] DpadAxis;

        public Camera CurrentEventCamera
        {
            get;
            set;
        }

        private void Awake()
        {

        }

        public void OnPointerDown( PointerEventData eventData )
        {
            // Keeps the previous camera when the event carries none, so the UI camera set by
            // DpadInputHelper survives polled events.
            this.CurrentEventCamera = eventData.pressEventCamera ?? this.CurrentEventCamera;

            // No early exit: a point inside overlapping axis rectangles presses every axis it
            // touches.
            foreach( DpadAxis axis in this.DpadAxis )
            {
                if( RectTransformUtility.RectangleContainsScreenPoint( axis.RectTransform,
                                                                       eventData.position,
                                                                       this.CurrentEventCamera ) )
                {
                    axis.Press( eventData.position, this.CurrentEventCamera, eventData.pointerId );
                }
            }
        }

        public void OnPointerUp( PointerEventData eventData )
        {
            // Release needs no hit test, only the pointer id, so a finger lifted outside an axis
            // is still offered to it.
            foreach( DpadAxis axis in this.DpadAxis )
            {
                axis.TryRelease( eventData.pointerId );
            }
        }
    }

    public class BaseInputHelper : MonoBehaviour
    {
        /// <summary>
        /// Reused for every forwarded event, so handlers see only the latest values written into
        /// it.
        /// </summary>
        protected PointerEventData PointerEventDataCache;
        protected Camera UiRootCamera;
        /// <summary>
        /// -1 means no pointer is being tracked; 255 marks the mouse.
        /// </summary>
        protected int LastFingerId = -1;

        protected virtual void Awake()
        {
            this.PointerEventDataCache = new PointerEventData( FindObjectOfType<EventSystem>() );
            // Needs a Canvas above this object, or this throws.
            this.UiRootCamera = this.GetComponentInParent<Canvas>().worldCamera;
        }
    }

    public class DpadInputHelper : BaseInputHelper
    {
        private Dpad _linkedDpad;

        protected override void Awake()
        {
            // Must run first so UiRootCamera is set before it is copied to the Dpad.
            base.Awake();
            this._linkedDpad = this.GetComponent<Dpad>();
            this._linkedDpad.CurrentEventCamera = this.UiRootCamera;
        }

        private void Update()
        {
            // At most one began or ended touch is forwarded per frame. Later touches in the same
            // frame are skipped, and so is the mouse.
            for( int i = 0; i < CnInputManager.TouchCount; i++ )
            {
                Touch touch = CnInputManager.GetTouch( i );

                this.PointerEventDataCache.position = touch.position;
                this.PointerEventDataCache.pointerId = touch.fingerId;

                if( touch.phase == TouchPhase.Began )
                {
                    this._linkedDpad.OnPointerDown( this.PointerEventDataCache );
                    return;
                }

                if( touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled )
                {
                    this._linkedDpad.OnPointerUp( this.PointerEventDataCache );
                    return;
                }
            }

            this.PointerEventDataCache.position = Input.mousePosition;
            // A fixed id for the mouse, so OnPointerUp can match it like a finger.
            this.PointerEventDataCache.pointerId = 255;

            if( Input.GetMouseButtonDown( 0 ) )
            {
                this._linkedDpad.OnPointerDown( this.PointerEventDataCache );
                return;
            }

            if( Input.GetMouseButtonUp( 0 ) )
            {
                this._linkedDpad.OnPointerUp( this.PointerEventDataCache );
                return;
            }
        }
    }

    public class TouchpadInputHelper : BaseInputHelper
    {
        private Touchpad _linkedTouchpad;
        private RectTransform _touchpadTouchRect;

        protected override void Awake()
        {
            base.Awake();
            this._linkedTouchpad = this.GetComponent<Touchpad>();
            this._linkedTouchpad.CurrentEventCamera = this.UiRootCamera;
            this._touchpadTouchRect = this._linkedTouchpad.GetComponent<RectTransform>();
        }

        public void Update()
        {
            for( int i = 0; i < CnInputManager.TouchCount; i++ )
            {
                Touch touch = CnInputManager.GetTouch( i );

                this.PointerEventDataCache.position = touch.position;
                this.PointerEventDataCache.delta = touch.deltaPosition;

                if( RectTransformUtility.RectangleContainsScreenPoint( this._touchpadTouchRect, touch.position, this.UiRootCamera ) )
                {
                    // Only starts tracking when no pointer is tracked, so a second finger on the
                    // pad is ignored until the first lifts.
                    if( touch.phase == TouchPhase.Began && this.LastFingerId == -1 )
                    {
                        this._linkedTouchpad.OnPointerDown( this.PointerEventDataCache );
                        this.LastFingerId = touch.fingerId;
                        return;
                    }
                }

                // End, cancel and move follow the tracked finger anywhere on screen, even outside the pad.
                if( ( touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled ) && touch.fingerId == this.LastFingerId )
                {
                    this._linkedTouchpad.OnPointerUp( this.PointerEventDataCache );
                    this.LastFingerId = -1;
                    return;
                }

                if( touch.phase == TouchPhase.Moved && touch.fingerId == this.LastFingerId )
                {
                    this._linkedTouchpad.OnDrag( this.PointerEventDataCache );
                    return;
                }
            }

            this.PointerEventDataCache.position = Input.mousePosition;
            this.PointerEventDataCache.delta = new Vector2( Input.GetAxis( "Mouse X" ), Input.GetAxis( "Mouse Y" ) );
            // Scales axis units up: a Mouse X reading of 0.3 becomes a delta.x of 3.
            this.PointerEventDataCache.delta *= 10;

            if( RectTransformUtility.RectangleContainsScreenPoint( this._touchpadTouchRect, this.PointerEventDataCache.position, this.UiRootCamera ) )
            {
                if( Input.GetMouseButtonDown( 0 ) )
                {
                    this._linkedTouchpad.OnPointerDown( this.PointerEventDataCache );
                    this.LastFingerId = 255;
                    return;
                }
            }

            if( Input.GetMouseButtonUp( 0 ) && this.LastFingerId == 255 )
            {
                this._linkedTouchpad.OnPointerUp( this.PointerEventDataCache );
                this.LastFingerId = -1;
                return;
            }

            if( Input.GetMouseButton( 0 ) && this.LastFingerId == 255 )
            {
                // Skips drags with essentially no movement while the button is held.
                if( this.PointerEventDataCache.delta.sqrMagnitude > 1e-09f )
                {
                    this._linkedTouchpad.OnDrag( this.PointerEventDataCache );
                }
            }
        }
    }
}

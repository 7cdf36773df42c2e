/*
 * Reshapes joystick output after each drag. The magnitude of each axis goes through
 * SensitivityCurve and its sign is put back, so the curve only needs the 0 to 1 range.
 */
namespace CnControls
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class SensitiveJoystick : SimpleJoystick
    {
        /// <summary>
        /// The default curve is linear, so output equals input until it is edited.
        /// </summary>
        public AnimationCurve SensitivityCurve = new AnimationCurve( new Keyframe( 0, 0, 1, 1 ), new Keyframe( 1, 1, 1, 1 ) );

        public override void OnDrag( PointerEventData eventData )
        {
            base.OnDrag( eventData );

            float xValue = this.HorizintalAxis.Value;
            float yValue = this.VerticalAxis.Value;
            float xSign = Mathf.Sign( xValue );
            float ySign = Mathf.Sign( yValue );

            this.HorizintalAxis.Value = xSign * this.SensitivityCurve.Evaluate( xSign * xValue );
            this.VerticalAxis.Value = ySign * this.SensitivityCurve.Evaluate( ySign * yValue );
        }
    }
}

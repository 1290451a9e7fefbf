/*
 * Scales the object uniformly so its bounds width matches XMaxSize percent of the screen width,
 * once in Awake and, unless calulateStartOnly is set, on every physics step.
 */
using UnityEngine;

public class XScaleModifayer : MonoBehaviour
{
    public bool scaleDownOnly;
    public float XMaxSize = 10f;
    public bool calulateStartOnly;
    private void Awake()
    {
        this.Calculate();
    }
    private void FixedUpdate()
    {
        if (!this.calulateStartOnly)
        {
            this.Calculate();
        }
    }
    public void Calculate()
    {
        var bounds = PreviewScreenUtil.getObjectBounds(gameObject);
        // A 1920-pixel screen with XMaxSize 10 gives 192; scaleDownOnly skips objects already
        // narrower than that.
        var maxWidth = Screen.width / 100f * this.XMaxSize;
        if(bounds.width < maxWidth && this.scaleDownOnly == true)
        {
            return;
        }
            
        var scaleValue = maxWidth / bounds.width;
        // The whole current scale is multiplied, so height changes in proportion too.
        this.transform.localScale = this.transform.localScale * scaleValue;
    }
}

/*
 * Each frame that the renderer is visible, nudges two shader floats on the assigned material by a
 * fixed step and bounces each one between its own min and max bound, so the x and y values sweep
 * back and forth independently.
 */
using UnityEngine;

public class FoilFxDoodler : MonoBehaviour
{
    [SerializeField]
    private float xMinBound;

    [SerializeField]
    private float xMaxBound;

    [SerializeField]
    private float yMinBound;

    [SerializeField]
    private float yMaxBound;

    [SerializeField]
    private MeshRenderer _renderer;
    [SerializeField]
    private Material _mat;

    private const string X_VAR_NAME = "PositionUV_X_3";
    private const string Y_VAR_NAME = "PositionUV_Y_3";

    [SerializeField]
    private float _tweakSpeed = 0.001f;

    private float x;
    private bool moveXForward;

    private float y;
    private bool moveYForward;

    void Awake()
    {
    }

    void Update()
    {
        if (_renderer == null || _mat == null || !_renderer.isVisible)
            return;
                
        // The step is added once per frame without deltaTime, so the sweep rate follows the frame
        // rate. Both direction flags start false, so with bounds 0 to 1 the first frame takes x to
        // -0.001, clamps it to 0 and turns it forward.
        x += moveXForward ? _tweakSpeed : _tweakSpeed * -1;

        if (x < xMinBound)
        {
            x = xMinBound;
            moveXForward = true;
        }
        else if (x > xMaxBound)
        {
            x = xMaxBound;
            moveXForward = false;
        }

        _mat.SetFloat(X_VAR_NAME, x);

        y += moveYForward ? _tweakSpeed : _tweakSpeed * -1;

        if (y < yMinBound)
        {
            y = yMinBound;
            moveYForward = true;
        }
        else if (y > yMaxBound)
        {
            y = yMaxBound;
            moveYForward = false;
        }

        _mat.SetFloat(Y_VAR_NAME, y);
    }
} 

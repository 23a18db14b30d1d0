using UnityEngine;

/// <summary>
/// Copies the two marker transforms into the LineRenderer every frame.
/// </summary>
public class LineRenderController : MonoBehaviour
{
    public LineRenderer lineRender;

    public Transform[] positions;

    public int i;
    // Start is called before the first frame update
    void Start()
    {
        lineRender = gameObject.GetComponent<LineRenderer>();
        lineRender.positionCount = 2;
    }

    // Update is called once per frame
    void Update()
    {
        TraceBlock();
    }

    void TraceBlock()
    {

        // Local i hides the field i; both blocks run every call, setting points 0 and then 1.
        int i = 0;
        if(i == 0)
        {
            lineRender.SetPosition(i, positions[i].position);
            i++;

        }
        if(i == 1)
        {
            lineRender.SetPosition(i, positions[i].position);

        }
        
    }
}

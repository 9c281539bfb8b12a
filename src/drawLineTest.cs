/*
 * Freehand line drawing driven by the primary mouse button or touch, with two roles chosen by
 * type. A type 1 instance reads the pointer and spawns a copy of linePrefab on press. While the
 * button is held, it appends world points to that copy's linePoints each time the pointer has
 * moved more than threshold from the last stored point. A type 2 instance (the spawned copy)
 * pushes its linePoints into its own LineRenderer every frame. On release the copy is destroyed
 * and posCount goes back to 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class drawLineTest : MonoBehaviour
{
    public GameObject linePrefab;
    public float startWidth = 1f;
    public float endWidth = 1f;
    public float threshold = 0.001f;
    public int type;

    public GameObject liner;
    public LineRenderer lineRenderer;
    public List<Vector3> linePoints = new List<Vector3>();
    
    Camera thisCamera;
    public int lineCount;

    public Vector3 lastPos;
    public Vector3 prePostPos;

    public float dist;
    public Vector3 mousePos;
    public Vector3 mouseWorld;

    public int posCount;
    /// <summary>
    /// Only type 2 fetches a LineRenderer, so UpdateLine depends on being called only for type 2
    /// objects.
    /// </summary>
    void OnEnable()
    {
        if (type == 1)
        {
            thisCamera = Camera.main;
        }

        if (type == 2)
        {
            thisCamera = Camera.main;
            lineRenderer = GetComponent<LineRenderer>();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (type == 1)
        {
            if (Input.GetMouseButtonDown(0))
            {
                mousePos = Input.mousePosition;
                // z = 1 places the point one unit in front of the camera. With a perspective
                // camera, z = 0 would map every screen point to the camera position.
                mousePos.z = 1f;
                mouseWorld = Camera.main.ScreenToWorldPoint(mousePos);

                liner = Instantiate(linePrefab);
                    print("firstWorked ");
                posCount++;
                // posCount is 0 before a press, so it becomes 1 here and the new line gets its
                // first point.
                if (posCount == 1)
                {
                    liner.GetComponent<drawLineTest>().linePoints.Clear();
                    liner.GetComponent<drawLineTest>().linePoints.Add(mouseWorld);
                    lastPos = mouseWorld;
                    prePostPos = mouseWorld;
                    print("firstWorked 2 ");
                }
            }
            if (Input.GetMouseButton(0))
            {
                mousePos = Input.mousePosition;
                mousePos.z = 1f;
                mouseWorld = Camera.main.ScreenToWorldPoint(mousePos);
                print("SceondWorked ");
                posCount++;

                // GetMouseButton is also true in the press frame, so posCount is already 2 there.
                // The first point is then measured against itself, a distance of 0, so nothing is
                // added.
                if (posCount > 1)
                {
                    dist = Vector3.Distance(lastPos, mouseWorld);
                    // lastPos moves only when a point is added, so small moves add up until their
                    // total distance passes threshold. With 0.001, two 0.0006 steps add a point on
                    // the second step.
                    if (dist > threshold)
                    {
                        posCount++;
                        liner.GetComponent<drawLineTest>().linePoints.Add(mouseWorld);
                        lastPos = mouseWorld;
                        print("SceondWorked 2");
                    }
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                // This list belongs to the prefab asset, not the spawned copy, which is destroyed
                // on the next line.
                linePrefab.GetComponent<drawLineTest>().linePoints.Clear();
                posCount = 0;
                Destroy(liner);
            }
        }
        


        if (type == 2)
        {
            UpdateLine();
        }

    }
    /// <summary>
    /// Only indices from lineCount upward are written, and then lineCount records how many exist.
    /// For example, with 3 points already written and 5 now stored, only indices 3 and 4 are set.
    /// </summary>
    void UpdateLine()
    {
        lineRenderer.SetWidth(startWidth, endWidth);
        lineRenderer.SetVertexCount(linePoints.Count);

        for (int lineIndex = lineCount; lineIndex < linePoints.Count; lineIndex++)
        {
            lineRenderer.SetPosition(lineIndex, linePoints[lineIndex]);
        }
        lineCount = linePoints.Count;
    }
}

/*
 * Turns one mouse drag across a plane-tagged collider into a wall. While the button is held,
 * Update raycasts the cursor each frame, appends vertices to the LineRenderer and collects control
 * points. lineIndexer holds the vertex count and pos1 the last accepted point. On release, or once
 * the drawn length reaches 200, FinishLine adds a last point, simplifies the control points with
 * Douglas-Peucker, smooths them with a Catmull-Rom spline and spawns one cube per curve segment as
 * a child. lineFinished is never cleared, so each instance draws one line.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DrawLineRendererScript : MonoBehaviour
{

    LineRenderer myLineRenderer;
    ArrayList controlPoints;
    Vector3[] smoothLine;
    Vector3[] originalLine;
    int lineIndexer;
    bool gotStartPoint;
    Vector3 pos1;
    Vector3 pos2;
    public bool lineFinished;
    float lineLength;

    // Use this for initialization
    void Start()
    {
        myLineRenderer = GetComponent<LineRenderer>();
        controlPoints = new ArrayList();
        pos1 = new Vector3(0, 0, 0);
        pos2 = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// In world units: a move longer than minDrawingDistance adds a vertex, while a shorter one
    /// above minDrawingDistance2 only moves the last vertex.
    /// </summary>
    private float minDrawingDistance = 0.1f;
    private float minDrawingDistance2 = 0.1f;
    public float mouseRange = 250;
    public string planeTag = "PlaneTag";


    public int mouseButton; // 0 = left, 1 = right, 2 = middle

    private void FinishLine()
    {
        AddLastPoint();
        SmoothDrawnLine();
        lineFinished = true;
    }

    void Update()
    {

        // A release with fewer than 3 vertices destroys the object; Destroy waits until the end of
        // the frame, so the rest of this block still runs. lineFinished is set even when nothing
        // was drawn, so later presses are ignored.
        if (Input.GetMouseButtonUp(mouseButton))
        {
            if (lineIndexer < 3)
            {
                RemoveLine();
            }
            if (!lineFinished && lineIndexer > 0)
            {
                FinishLine();
            }
            lineFinished = true;
        }

        if (!lineFinished && Input.GetMouseButton(mouseButton))
        {
            // Once the summed segment lengths reach 200, the line is finished while the button is
            // still down.
            if (lineLength < 200)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, mouseRange) && hit.transform.CompareTag(planeTag))
                {
                    if (!gotStartPoint)
                    {

                        pos1 = new Vector3(hit.point.x, hit.point.y, hit.point.z);
                        lineIndexer++;
                        myLineRenderer.SetVertexCount(lineIndexer);
                        myLineRenderer.SetPosition(lineIndexer - 1, pos1);
                        gotStartPoint = true;
                        controlPoints.Add(pos1);
                    }
                    else
                    {
                        pos2 = new Vector3(hit.point.x, hit.point.y, hit.point.z);
                        if (pos1 != pos2)
                        {

                            Vector3 direction = pos2 - pos1;
                            // The lineIndexer == 1 case accepts the second point however close, as
                            // long as it differs from the first.
                            if (direction.magnitude > minDrawingDistance || lineIndexer == 1)
                            { // Each pixel deletes the line due to resolution errors at end of line. 
                                Vector3 center = pos1 + direction / 2;
                                Vector3 c1 = pos1 + direction / 9;
                                lineIndexer++;
                                myLineRenderer.SetVertexCount(lineIndexer);
                                myLineRenderer.SetPosition(lineIndexer - 1, pos2);
                                // lineIndexer is already advanced, so vertices 2 to 5 also add c1
                                // (a ninth of the way) and the midpoint as control points, giving
                                // the spline more points near the start. For example, from (0,0,0)
                                // to (0.9,0,0) these are (0.1,0,0) and (0.45,0,0).
                                if (lineIndexer < 6)
                                { // Change after control point
                                    controlPoints.Add(c1);
                                    controlPoints.Add(center);
                                }
                                controlPoints.Add(pos2);

                                pos1 = pos2;
                                lineLength += direction.magnitude;
                            }
                            else if (direction.magnitude > minDrawingDistance2)
                            { // Minimum distance value for drawing (even closer for the control points)
                                // Short moves overwrite the vertex at pos1 without advancing pos1,
                                // so the tip follows the cursor; lineLength still grows by each
                                // move.
                                myLineRenderer.SetVertexCount(lineIndexer);
                                myLineRenderer.SetPosition(lineIndexer - 1, pos2);
                                lineLength += direction.magnitude;
                            }
                        }
                    }
                }
            }
            else
            {
                FinishLine();
            }
        }
    }

    /// <summary>
    /// Draws four vertices from pos1 to the cursor's plane hit, at a ninth, a half, nine tenths and
    /// the end, but adds only the last three to controlPoints. For example, from (0,0,0) to (1,0,0)
    /// the vertices are about (0.11,0,0), (0.5,0,0), (0.9,0,0) and (1,0,0). Off the plane or on
    /// pos1, nothing is added.
    /// </summary>
    private void AddLastPoint()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, mouseRange) && hit.transform.CompareTag(planeTag))
        {
            if (!gotStartPoint)
            { // This should never be true
                pos1 = new Vector3(hit.point.x, hit.point.y, hit.point.z);
                lineIndexer++;
                myLineRenderer.SetVertexCount(lineIndexer);
                myLineRenderer.SetPosition(lineIndexer - 1, pos1);
                gotStartPoint = true;
            }
            else
            {
                pos2 = new Vector3(hit.point.x, hit.point.y, hit.point.z);
                if (pos1 != pos2)
                {
                    Vector3 direction = pos2 - pos1;
                    Vector3 center = pos1 + direction / 2;
                    Vector3 c1 = pos1 + direction / 9;
                    Vector3 c2 = pos1 + (direction / 10) * 9;
                    lineIndexer++;
                    myLineRenderer.SetVertexCount(lineIndexer);
                    myLineRenderer.SetPosition(lineIndexer - 1, c1);

                    lineIndexer++;
                    myLineRenderer.SetVertexCount(lineIndexer);
                    myLineRenderer.SetPosition(lineIndexer - 1, center);

                    lineIndexer++;
                    myLineRenderer.SetVertexCount(lineIndexer);
                    myLineRenderer.SetPosition(lineIndexer - 1, c2);

                    lineIndexer++;
                    myLineRenderer.SetVertexCount(lineIndexer);
                    myLineRenderer.SetPosition(lineIndexer - 1, pos2);


                    controlPoints.Add(center);
                    controlPoints.Add(c2);
                    controlPoints.Add(pos2);
                    pos1 = pos2;
                }
            }
        }
    }

    public void RemoveLine()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Recursively keeps the point farthest from the chord between points[startIndex] and
    /// points[lastIndex] while that distance exceeds epsilon. The split point ends the left half
    /// and starts the right one, so the left copy is skipped when joining. For example,
    /// (0,0,0),(1,2,0),(2,0,0) with epsilon 0.6 keeps all three, because the middle point is 2 from
    /// the chord. With (1,0.5,0) in the middle, only the two ends are returned.
    /// </summary>
    public Vector3[] DouglasPeuckerReduction(Vector3[] points, int startIndex, int lastIndex, float epsilon)
    {
        float tmpMaxDistance = 0;
        int index = startIndex;

        for (int i = index + 1; i < lastIndex; ++i)
        {
            float distance = PointLineDistance(points[i], points[startIndex], points[lastIndex]);
            if (distance > tmpMaxDistance)
            {
                index = i;
                tmpMaxDistance = distance;
            }
        }

        if (tmpMaxDistance > epsilon)
        {
            Vector3[] lPoints = DouglasPeuckerReduction(points, startIndex, index, epsilon);
            Vector3[] rPoints = DouglasPeuckerReduction(points, index, lastIndex, epsilon);
            List<Vector3> sumPoints = new List<Vector3>();
            for (int j = 0; j < lPoints.Length - 1; j++)
            {
                sumPoints.Add(lPoints[j]);
            }
            for (int j = 0; j < rPoints.Length; j++)
            {
                sumPoints.Add(rPoints[j]);
            }
            return sumPoints.ToArray();
        }
        else
        {

            return new Vector3[] { points[startIndex], points[lastIndex] };
        }
    }

    /// <summary>
    /// Measures only in the x-y plane, to the infinite line through start and end. When start
    /// equals end, it returns the full 3D distance instead. For example, point (1,2) and line
    /// (0,0)-(2,0) give |2·(0−2) − (0−1)·0| / 2 = 2.
    /// </summary>
    public static float PointLineDistance(Vector3 point, Vector3 start, Vector3 end)
    {
        if (start == end)
        {
            return (Vector3.Distance(point, start));
        }

        float dis =
            Mathf.Abs((end.x - start.x) * (start.y - point.y) -
                      (start.x - point.x) * (end.y - start.y));
        float deno =
            Mathf.Sqrt(
                (end.x - start.x) * (end.x - start.x) + (end.y - start.y) * (end.y - start.y));
        return dis / deno;
    }

    /// <summary>
    /// Fewer than 4 points come back unchanged. Otherwise, points a tenth along the first span and
    /// nine tenths along the last span are inserted, so 4 points become c0, near-c0, c1, c2,
    /// near-c3, c3.
    /// </summary>
    private Vector3[] CatmullRom(Vector3[] cPoints)
    {
        if (cPoints.Length < 4)
        {
            return cPoints;
        }

        Vector3[] newPoints = new Vector3[cPoints.Length + 2];
        newPoints[0] = cPoints[0];
        newPoints[1] = Vector3.Lerp(cPoints[0], cPoints[1], 0.1f);
        Debug.Log(newPoints.Length);
        Debug.Log(cPoints.Length);
        for (int i = 2; i < newPoints.Length - 2; i++)
        {
            newPoints[i] = cPoints[i - 1];
        }
        newPoints[newPoints.Length - 2] = Vector3.Lerp(cPoints[cPoints.Length - 2], cPoints[cPoints.Length - 1], 0.9f);
        newPoints[newPoints.Length - 1] = cPoints[cPoints.Length - 1];

        cPoints = newPoints;
        List<Vector3> points = new List<Vector3>();
        points.Add(cPoints[0]);
        // Each window of four points gives about 20 samples on the span between its middle two
        // points. Sampling uses the GetT parameterisation and the Barry–Goldman repeated
        // interpolation (A, then B, then C). The curve thus runs from padded point 1 to point n−2,
        // which is why the exact ends are added separately.
        for (int i = 0; i < cPoints.Length - 3; i++)
        { // Suboptimal method of generating list
            float t0 = 0;
            float t1 = GetT(t0, cPoints[i], cPoints[i + 1], 0.5f);
            float t2 = GetT(t1, cPoints[i + 1], cPoints[i + 2], 0.5f);
            float t3 = GetT(t2, cPoints[i + 2], cPoints[i + 3], 0.5f);
            for (float t = t1; t < t2; t += ((t2 - t1) / 20)) // Number of divisions can be modified
            {
                Vector3 A1 = (t1 - t) / (t1 - t0) * cPoints[i] + (t - t0) / (t1 - t0) * cPoints[i + 1];
                Vector3 A2 = (t2 - t) / (t2 - t1) * cPoints[i + 1] + (t - t1) / (t2 - t1) * cPoints[i + 2];
                Vector3 A3 = (t3 - t) / (t3 - t2) * cPoints[i + 2] + (t - t2) / (t3 - t2) * cPoints[i + 3];

                Vector3 B1 = (t2 - t) / (t2 - t0) * A1 + (t - t0) / (t2 - t0) * A2;
                Vector3 B2 = (t3 - t) / (t3 - t1) * A2 + (t - t1) / (t3 - t1) * A3;

                Vector3 C = (t2 - t) / (t2 - t1) * B1 + (t - t1) / (t2 - t1) * B2;
                points.Add(C);
            }
        }
        points.Add(cPoints[cPoints.Length - 1]);
        return points.ToArray();
    }

    /// <summary>
    /// Returns t plus the distance from p0 to p1 raised to alpha. With alpha 0.5, p0 (0,0,0) and p1
    /// (4,0,0) give 16, then 4, then 2, so the result is t + 2.
    /// </summary>
    float GetT(float t, Vector3 p0, Vector3 p1, float alpha)
    {
        float a = Mathf.Pow((p1.x - p0.x), 2.0f) + Mathf.Pow((p1.y - p0.y), 2.0f) + Mathf.Pow((p1.z - p0.z), 2.0f);
        float b = Mathf.Pow(a, 0.5f);
        float c = Mathf.Pow(b, alpha);
        return (c + t);
    }

    public void SmoothDrawnLine()
    {
        Vector3[] vectorControlPoints = new Vector3[controlPoints.Count];
        for (int i = 0; i < vectorControlPoints.Length; i++)
        {
            vectorControlPoints[i] = (Vector3)controlPoints[i];
        }

        Vector3[] points = DouglasPeuckerReduction(vectorControlPoints, 0, controlPoints.Count - 1, 0.6f); // The bigger the epsilon value the bigger the smoothing
        points = CatmullRom(points);
        smoothLine = points;

        // Generate Walls
        for (int i = 0; i < smoothLine.Length; i++)
        {
            // Each cube sits at the midpoint of two consecutive curve points, with its local x
            // axis along the segment and x scaled to its length. Parenting lets RemoveLine destroy
            // the cubes with the object; Wall_Player is the tag DrawLineScript's delete mode looks
            // for.
            if (i > 0)
            {
                var dir = smoothLine[i] - smoothLine[i - 1];
                var center = smoothLine[i - 1] + dir / 2;
                var rot = Quaternion.FromToRotation(Vector3.right, dir);
                var cube = (GameObject)(Instantiate(Resources.Load("LineSegmentCube"), center, rot));
                cube.transform.localScale = new Vector3(dir.magnitude, 0.30f, 3.0f);
                cube.transform.parent = this.transform;
                cube.name = "LineSegment";
                cube.tag = "Wall_Player";
                cube.layer = 13;
            }
        }
        myLineRenderer.enabled = false;
    }
}

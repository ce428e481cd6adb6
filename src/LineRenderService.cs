/*
 * Builds a flat ribbon mesh along the polyline in linePoint every frame, with an arrowhead at the
 * first point, and spaces pooled effect objects along the same path. drawMesh sums the line
 * length, then builds the head, a strip of quads for each segment and one extra triangle at each
 * interior corner. Each strip's half-width follows getWeight over the fraction of total length
 * already covered. creatMesh then copies the pooled point and triangle objects into a Unity Mesh.
 * Each stage starts from the last few entries of pointList left by the stage before it, so the
 * head, body and corner steps must run in that order. Many scratch fields, such as angle, are
 * shared between these methods and overwritten by them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Guarantees both components exist, so the GetComponent calls in Awake find them.
/// </summary>
[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class LineRenderService : MonoBehaviour
{
    /// <summary>
    /// Polyline vertices, stored as offsets from transform.position, used directly as local mesh
    /// coordinates; only x and y enter the rotations and mirroring.
    /// </summary>
    public List<Vector3> linePoint = new List<Vector3>();
    public MeshFilter meshFilter;
    public MeshRenderer meshRenderer;
    public Material lineMaterial;
    //尾端宽度
    public float maxLength = 5000;
    //箭头高度
    public float height = 10;
    //线宽
    public float weight = 5;
    //顶点距离
    public float PointSpace = 1;
    /// <summary>
    /// Points and triangles of the mesh being built this frame; a point's pointIndex is its slot in
    /// pointList and becomes its vertex index.
    /// </summary>
    List<point> pointList = new List<point>();
    List<triangle> triangleList = new List<triangle>();
    public int detailCount = 10;
    //弯曲区域顶点距离
    float n_add = -0.5f;
    public int headDetailCount = 5;

    /// <summary>
    /// Pools of point and triangle objects reused across frames; drawMesh rewinds their cursors
    /// each frame and the pools only grow.
    /// </summary>
    List<point> pointListTmp = new List<point>();
    List<triangle> triangleListTmp = new List<triangle>();

    /// <summary>
    /// Scratch line reused for mirroring and reset by each caller: the head axis in drawHead, the
    /// current segment in drawBody and the outgoing segment in drawInflection.
    /// </summary>
    Line imageLine = new Line();

    //外侧向内边
    public float VValue = 0.6f;

    //拐角角度
    float InflectionRad = 45;

    /// <summary>
    /// Bezier control offsets for the head outline, added to linePoint[0] and then rotated into the
    /// first segment's frame.
    /// </summary>
    public Vector3 control_1_head = new Vector3();
    public Vector3 control_2_head = new Vector3();

    public Vector3 control_1_body = new Vector3();
    public Vector3 control_2_body = new Vector3();

    /// <summary>
    /// Mesh arrays kept across frames and reallocated only when the point or triangle count
    /// changes.
    /// </summary>
    Vector3[] vertices = new Vector3[1];
    Vector2[] uvs = new Vector2[1];
    int[] triangles = new int[1];

    /// <summary>
    /// Scratch result of the vector Bezier; callers receive a copy because Vector3 is a struct.
    /// </summary>
    Vector3 calcBezierCurveResult = new Vector3();

    float sqr2 = 1.414f;
    //线的总长度
    float sumLength;
    //当前长度
    float currentLength;

    /// <summary>
    /// Cursors into the pools, rewound to 0 at the start of each drawMesh.
    /// </summary>
    int pointListTmpIndex;
    int triangleListTmpIndex;

    triangle tTmp;
    triangle tTmp_2;


    /// <summary>
    /// Segment frame angle shared by the draw methods; getOffsetAngle overwrites it with
    /// getAngle(index - 1).
    /// </summary>
    float angle;

    triangle currentTriangle_1;
    triangle currentTriangle_2;

    point rightPointTmp;
    point leftPointTmp;

    triangle newTriangleTmp;
    triangle newTriangleTmp_2;
    /// <summary>
    /// Scratch result of getRoataionPoint and getImage; neither method writes its z, so it stays 0.
    /// </summary>
    Vector3 resultV3 = new Vector3();
    Vector3 leftEndPos;
    Vector3 rightEndPos;


    point headTopPoint;
    Vector3 leftAimPoint;
    Vector3 rightAimPoint;

    Vector3 control_1;
    Vector3 control_2;


    Vector3 leftStartPos;
    Vector3 rightStartPos;

    Vector3 startTmp;
    Vector3 endTmp;

    Vector3 currentPoint;

    bool isClose;
    bool isClose_next;

    float currentLineLength;

    float t_1;

    float angle_offset;

    float lift;

    float t;
    float currentT;

    float angle_next;

    triangle InflectionTriangle;
    point inflectionPoint;

    point PointTmp;
    triangle triangleTmp;

    [ExecuteInEditMode]
    void Awake()
    {
        // Caches the required components and applies lineMaterial; the Mesh itself is created
        // lazily in creatMesh.
        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();
        meshRenderer.material = lineMaterial;
    }

    public void addPositon(Vector3 pos)
    {
        // Converted by plain subtraction, so the transform's rotation and scale are not undone
        // here.
        linePoint.Add(pos - transform.position);
    }

    public void clearPosition()
    {
        linePoint.Clear();
    }

    void Update()
    {
        // Rebuilds the whole mesh and effect layout each frame, so edits to linePoint or the
        // public shape fields show up on the next frame.
        drawMesh();
    }

    Mesh lineMesh;
    void drawMesh()
    {
        // Every width and UV value is a fraction of the total length, so it must be known before
        // any geometry is built.
        sumLength = calcSumLength();
        currentLength = 0;

        // Rewinding the cursors lets creatPoint and creatTriangle reuse last frame's objects from
        // the start.
        pointListTmpIndex = 0;
        triangleListTmpIndex = 0;

        pointList.Clear();
        triangleList.Clear();

        //创建头部
        if (linePoint.Count > 0)
        {
            // The head must come first: drawBody(1) takes its start edge from the last two points
            // the head added.
            drawHead();
        }

        for (int i = 1; i < linePoint.Count; i++)
        {
            drawBody(i);
            // Advanced after drawBody, which needs the length up to the segment start, and before
            // drawInflection, which needs the length up to the corner at linePoint[i].
            currentLength += Vector3.Distance(linePoint[i], linePoint[i - 1]);
            if (i != linePoint.Count - 1)
            {
                // Only interior points get a corner triangle.
                drawInflection(i);
            }
        }


        // Effects are placed after the mesh because they use the sumLength computed above.
        creatMesh();

        //画图线上特效
        SetLineFX();
    }

    void drawHead()
    {
        // Frame of the first segment; with a single point getAngle returns 0 and the head is drawn
        // unrotated.
        angle = getAngle(0);

        tTmp = creatTriangle();

        headTopPoint = creatPoint();
        // In this frame local +y points away from linePoint[1], so the tip sits height beyond the
        // first point, on the side opposite the rest of the line.
        headTopPoint.pos = getRo(linePoint[0] + new Vector3(0, height, 0), angle);
        headTopPoint.UV = new Vector2(0.5f, 1);
        tTmp.points.Add(headTopPoint);


        // rightAimPoint, weight to one side of the first point, ends the Bezier outline; the other
        // side is produced by mirroring.
        leftAimPoint = linePoint[0];
        leftAimPoint.x -= weight;
        leftAimPoint = getRo(leftAimPoint, angle);

        rightAimPoint = linePoint[0];
        rightAimPoint.x += weight;
        rightAimPoint = getRo(rightAimPoint, angle);

        control_1 = getRo(control_1_head + linePoint[0], angle);
        control_2 = getRo(control_2_head + linePoint[0], angle);


        // Arrow axis from the first point to the tip; each left point is the mirror of its right
        // point across this line, which keeps the head symmetric.
        imageLine.calc(linePoint[0], headTopPoint.pos);

        currentTriangle_1 = tTmp;
        //第2个三角形
        currentTriangle_2 = null;
        // Takes headDetailCount + 1 samples; at i = 0 the Bezier returns the tip itself and its
        // mirror is the tip too, so the first triangle has all three points at the tip.
        for (int i = 0; i <= headDetailCount; i++)
        {

            float n = (float)i / (float)headDetailCount;
            rightPointTmp = creatPoint();

            // Cubic Bezier from the tip to rightAimPoint, with control_1 on the tip side and
            // control_2 on the base side.
            rightPointTmp.pos = calcBezierCurve(headTopPoint.pos, rightAimPoint, n, control_1, control_2);
            rightPointTmp.UV = new Vector2(1, VValue);
            currentTriangle_1.points.Add(rightPointTmp);

            leftPointTmp = creatPoint();
            leftPointTmp.pos = getImage(imageLine, rightPointTmp.pos);
            leftPointTmp.UV = new Vector2(0, VValue);
            currentTriangle_1.points.Add(leftPointTmp);

            // Each step completes the two open triangles: currentTriangle_1 becomes previous
            // right, this right, this left, and currentTriangle_2 becomes previous left, previous
            // right, this left, adding one quad per step after the first.
            if (currentTriangle_2 != null)
            {
                currentTriangle_2.points.Add(leftPointTmp);
            }

            // No triangles are opened after the last sample; its right and left points stay last
            // in pointList as the base edge for drawBody(1).
            if (i != headDetailCount)
            {

                //创建第1个三角形
                newTriangleTmp = creatTriangle();
                newTriangleTmp.points.Add(rightPointTmp);
                currentTriangle_1 = newTriangleTmp;

                //创建第2个三角形
                newTriangleTmp_2 = creatTriangle();
                newTriangleTmp_2.points.Add(leftPointTmp);
                newTriangleTmp_2.points.Add(rightPointTmp);
                currentTriangle_1 = newTriangleTmp;
                currentTriangle_2 = newTriangleTmp_2;
            }
        }
    }

    /// <summary>
    /// Heading of segment index→index+1 as Atan2(dx, dy), measured from +y toward +x, plus π; e.g.
    /// (0,0)→(0,10) gives π and (0,0)→(10,0) gives 3π/2. An index at or past the last point returns
    /// 0.
    /// </summary>
    float getAngle(int index)
    {
        if (index >= linePoint.Count - 1)
        {
            return 0;
        }
        float angle = 0;
        if (linePoint.Count > 1)
        {
            //计算和上一个点的角度

            if (linePoint[index + 1].y != linePoint[index].y)
            {
                angle = Mathf.Atan2(linePoint[index + 1].x - linePoint[index].x, linePoint[index + 1].y - linePoint[index].y);
            }
            else if (linePoint[index + 1].x < linePoint[index].x)
            {
                // Horizontal segments: leftward gives 3π/2 and rightward π/2, the same directions
                // Atan2 would give, before the shift by π.
                angle = Mathf.PI * 2 - Mathf.PI / 2;
            }
            else
            {
                angle = Mathf.PI / 2;
            }
            // The 180° shift makes the frame's local +y point back along the segment, toward its
            // start.
            angle = angle * Mathf.Rad2Deg + 180;
            angle = angle * Mathf.Deg2Rad;
        }
        return angle;
    }

    /// <summary>
    /// Builds the strip for the segment linePoint[index-1]→linePoint[index] as detailCount rows of
    /// left and right points joined by two triangles each.
    /// </summary>
    void drawBody(int index)
    {
        isClose = false;

        isClose_next = false;
        // InflectionRad is compared in degrees. |offset| below 45° means the corner folds back by
        // more than 135° (a straight run gives 180°); such corners get no lift.
        if (Mathf.Abs(getOffsetAngle(index)) * Mathf.Rad2Deg < InflectionRad)
        {
            isClose_next = true;
        }

        tTmp = creatTriangle();
        tTmp_2 = creatTriangle();
        currentTriangle_1 = tTmp;
        currentTriangle_2 = tTmp_2;


        if (index == 1)
        {
            // The first segment starts on the head's base: its last point (the mirrored left) and
            // the one before it (right).
            leftStartPos = pointList[pointList.Count - 1].pos;
            rightStartPos = pointList[pointList.Count - 2].pos;
            tTmp.points.Add(pointList[pointList.Count - 1]);
            tTmp.points.Add(pointList[pointList.Count - 2]);

            tTmp_2.points.Add(pointList[pointList.Count - 2]);

        }
        else
        {
            // The tail of pointList holds previous right at Count-3, previous left at Count-2 and
            // the corner point at Count-1. The sign of the turn picks which side the corner point
            // takes over. For a sharp fold, the corner point and the kept previous point trade
            // sides compared with the gentle case.
            float offset = getOffsetAngle(index - 1);
            if (Mathf.Abs(offset) * Mathf.Rad2Deg < InflectionRad)
            {
                isClose = true;
            }

            if (offset < 0)
            {
                if (!isClose)
                {
                    leftStartPos = pointList[pointList.Count - 2].pos;
                    rightStartPos = pointList[pointList.Count - 1].pos;
                    tTmp.points.Add(pointList[pointList.Count - 2]);
                    tTmp.points.Add(pointList[pointList.Count - 1]);
                    tTmp_2.points.Add(pointList[pointList.Count - 1]);
                }
                else
                {
                    leftStartPos = pointList[pointList.Count - 1].pos;
                    rightStartPos = pointList[pointList.Count - 2].pos;
                    tTmp.points.Add(pointList[pointList.Count - 1]);
                    tTmp.points.Add(pointList[pointList.Count - 2]);
                    tTmp_2.points.Add(pointList[pointList.Count - 2]);
                }
            }
            else
            {
                if (!isClose)
                {
                    leftStartPos = pointList[pointList.Count - 1].pos;
                    rightStartPos = pointList[pointList.Count - 3].pos;
                    tTmp.points.Add(pointList[pointList.Count - 1]);
                    tTmp.points.Add(pointList[pointList.Count - 3]);
                    tTmp_2.points.Add(pointList[pointList.Count - 3]);
                }
                else
                {
                    leftStartPos = pointList[pointList.Count - 3].pos;
                    rightStartPos = pointList[pointList.Count - 1].pos;
                    tTmp.points.Add(pointList[pointList.Count - 3]);
                    tTmp.points.Add(pointList[pointList.Count - 1]);
                    tTmp_2.points.Add(pointList[pointList.Count - 1]);
                }

            }
        }

        imageLine.calc(linePoint[index - 1], linePoint[index]);

        currentLineLength = Vector3.Distance(linePoint[index], linePoint[index - 1]);


        angle = getAngle(index - 1);
        // Length fraction at linePoint[index], the end of this segment; drawInflection reproduces
        // the same value.
        t_1 = (currentLength + currentLineLength) / sumLength;

        // The last point has no corner after it, so its end edge uses the full weight and no lift.
        if (index != linePoint.Count - 1)
        {
            //计算偏移量
            angle_offset = getOffsetAngle(index);

            // Moves the end edge back along the segment by halfWidth / |tan(offset/2)| to leave
            // room for the corner: a straight run (offset π) gives about 0 and a 90° turn gives
            // exactly the half-width.
            lift = 0;
            if (!isClose_next)
            {
                lift = Mathf.Abs(getWeight(t_1) / Mathf.Tan(angle_offset / 2));
            }


            //计算底部宽度
            leftEndPos = getRoataionPoint(linePoint[index] + new Vector3(-getWeight(t_1), lift, 0), linePoint[index], angle);
            rightEndPos = getRoataionPoint(linePoint[index] + new Vector3(getWeight(t_1), lift, 0), linePoint[index], angle);
        }
        else
        {
            //计算底部宽度
            leftEndPos = getRoataionPoint(linePoint[index] + new Vector3(-weight, 0, 0), linePoint[index], angle);
            rightEndPos = getRoataionPoint(linePoint[index] + new Vector3(weight, 0, 0), linePoint[index], angle);
        }



        // Starts at i = 1 because the start edge already exists as points.
        for (int i = 1; i <= detailCount; i++)
        {
            t = (float)i / (float)detailCount;
            rightPointTmp = creatPoint();
            leftPointTmp = creatPoint();


            // Rows are spaced by lerping between the midpoints of the start and end edges. The end
            // edge adds only its midpoint, linePoint[index] moved back by lift, and each row's
            // width comes from getWeight.
            startTmp = (leftStartPos + rightStartPos) / 2;
            endTmp = (leftEndPos + rightEndPos) / 2;
            currentPoint = Vector3.Lerp(startTmp, endTmp, t);

            // Length fraction at this row, used for both width and UV.
            currentT = (currentLength + Vector3.Distance(linePoint[index - 1], currentPoint)) / sumLength;
            rightPointTmp.pos = getRoataionPoint(currentPoint + new Vector3(getWeight(currentT), 0, 0), currentPoint, angle);
            leftPointTmp.pos = getRoataionPoint(currentPoint + new Vector3(-getWeight(currentT), 0, 0), currentPoint, angle);
            //uv
            rightPointTmp.UV = new Vector2(1f, (1 - currentT) * VValue);
            // v runs from VValue at the start of the line down to 0 at its end, below the head's
            // range of VValue to 1.
            leftPointTmp.UV = new Vector2(0, (1 - currentT) * VValue);

            // Same two-triangle stitching as the head, with the start edge feeding the first pair.
            currentTriangle_1.points.Add(leftPointTmp);
            currentTriangle_2.points.Add(rightPointTmp);
            currentTriangle_2.points.Add(leftPointTmp);

            // No triangles are opened after the last row; its right and left points stay at the
            // end of pointList for drawInflection and the next drawBody.
            if (i != detailCount)
            {

                //创建第1个三角形
                newTriangleTmp = creatTriangle();
                newTriangleTmp.points.Add(leftPointTmp);
                newTriangleTmp.points.Add(rightPointTmp);
                currentTriangle_1 = newTriangleTmp;

                //创建第2个三角形
                newTriangleTmp_2 = creatTriangle();
                newTriangleTmp_2.points.Add(rightPointTmp);
                currentTriangle_1 = newTriangleTmp;
                currentTriangle_2 = newTriangleTmp_2;
            }

        }
    }
    /// <summary>
    /// Turn at linePoint[index] as 180° minus the heading change, wrapped into [-180°, 180°] and
    /// returned in radians. A straight run gives π, and heading +y then +x gives -π/2. A full
    /// reversal gives 0.
    /// </summary>
    float getOffsetAngle(int index)
    {
        angle = getAngle(index - 1);
        angle_next = getAngle(index);
        angle_offset = (angle - angle_next) * Mathf.Rad2Deg;
        angle_offset = 180 - angle_offset;

        while (angle_offset > 180 || angle_offset < -180)
        {
            if (angle_offset > 180)
            {
                angle_offset -= 360;
            }
            else
            {
                angle_offset += 360;
            }
        }

        angle_offset = angle_offset * Mathf.Deg2Rad;
        return angle_offset;
    }
    /// <summary>
    /// Half-width at fraction t: a cubic Bezier with both ends at weight and both controls at p. p
    /// lies between -0.2·weight and 0.3·weight and falls once sumLength passes half of maxLength.
    /// E.g. weight 5, maxLength 5000 and sumLength 1000 give p = 1.5 and 2.375 at t = 0.5. A line
    /// at least maxLength long gives p = -1 and 0.5 mid-line.
    /// </summary>
    float getWeight(float t)
    {
        t = Mathf.Clamp01(t);
        float p = Mathf.Clamp01(1 - sumLength / maxLength);

        p = Mathf.Clamp(p, 0, 0.5f) - 0.2f;
        p *= weight;

        float result = calcBezierCurve(weight, p, t, p, weight);

        return Mathf.Abs(result);
    }

    /// <summary>
    /// Sum of segment lengths; 0 when there are fewer than two points.
    /// </summary>
    float calcSumLength()
    {
        float v = 0;
        for (int i = 1; i < linePoint.Count; i++)
        {
            v += Vector3.Distance(linePoint[i - 1], linePoint[i]);
        }
        return v;
    }




    /// <summary>
    /// Adds one triangle at the corner linePoint[index] from the last two body points plus one new
    /// point, which the next drawBody uses as one side of its start edge.
    /// </summary>
    void drawInflection(int index)
    {
        bool isLeft = false;
        bool isClose = false;

        //计算第一段的偏移量
        angle = getAngle(index - 1);
        // The outgoing segment's line serves as the mirror for the new corner point.
        float offsetAngle = getOffsetAngle(index);


        //计算视觉上顶点舍入未舍入状态
        imageLine.calc(linePoint[index], linePoint[index + 1]);

        if (offsetAngle < 0)
        {
            isLeft = false;
        }
        else
        {
            isLeft = true;
        }

        if (Mathf.Abs(offsetAngle * Mathf.Rad2Deg) < InflectionRad)
        {
            isClose = true;
        }


        //求底部宽度
        float t = currentLength / sumLength;
        // currentLength already includes this segment, so t, lift and the end corners match what
        // drawBody computed for this segment's end.
        float lift = 0;
        if (!isClose)
        {
            lift = Mathf.Abs(getWeight(t) / Mathf.Tan(offsetAngle / 2));
        }



        leftEndPos = getRoataionPoint(linePoint[index] + new Vector3(-getWeight(t), lift, 0), linePoint[index], angle);
        rightEndPos = getRoataionPoint(linePoint[index] + new Vector3(getWeight(t), lift, 0), linePoint[index], angle);


        InflectionTriangle = creatTriangle();
        InflectionTriangle.points.Add(pointList[pointList.Count - 1]);
        InflectionTriangle.points.Add(pointList[pointList.Count - 2]);

        inflectionPoint = creatPoint();
        InflectionTriangle.points.Add(inflectionPoint);


        // Gentle turns mirror an end corner across the outgoing line: the right one for a positive
        // offset, the left one for a negative offset. Sharp folds use the left end corner for a
        // positive offset and the right one for a negative offset, unchanged.
        if (isLeft)
        {
            if (!isClose)
            {
                inflectionPoint.pos = getImage(imageLine, rightEndPos);
                inflectionPoint.UV = new Vector2(0, (1 - t) * VValue);
            }
            else
            {
                inflectionPoint.pos = leftEndPos;
                inflectionPoint.UV = new Vector2(1, (1 - t) * VValue);
            }
        }
        else
        {
            if (!isClose)
            {
                inflectionPoint.pos = getImage(imageLine, leftEndPos);
                inflectionPoint.UV = new Vector2(1, (1 - t) * VValue);
            }
            else
            {
                inflectionPoint.pos = rightEndPos;
                inflectionPoint.UV = new Vector2(1, (1 - t) * VValue);
            }

        }




    }


    /// <summary>
    /// Takes the next pooled point, or adds one when the pool is exhausted, and appends it to
    /// pointList. A reused point keeps last frame's pos and UV until the caller sets them.
    /// </summary>
    point creatPoint()
    {
        if (pointListTmpIndex >= pointListTmp.Count)
        {
            PointTmp = new point();
            pointListTmp.Add(PointTmp);
            pointListTmpIndex++;
        }
        else
        {
            PointTmp = pointListTmp[pointListTmpIndex];
            pointListTmpIndex++;
        }

        // Setting this before the Add makes it equal the point's slot in pointList, which
        // creatMesh uses as the vertex index.
        PointTmp.pointIndex = pointList.Count;

        pointList.Add(PointTmp);
        return PointTmp;
    }

    /// <summary>
    /// Takes the next pooled triangle, or adds one, and appends it to triangleList; reused
    /// triangles are emptied first.
    /// </summary>
    triangle creatTriangle()
    {
        if (triangleListTmpIndex >= triangleListTmp.Count)
        {
            triangleTmp = new triangle();
            triangleListTmp.Add(triangleTmp);
            triangleListTmpIndex++;
        }
        else
        {
            triangleTmp = triangleListTmp[triangleListTmpIndex];
            triangleTmp.points.Clear();
            triangleListTmpIndex++;
        }
        triangleList.Add(triangleTmp);
        return triangleTmp;
    }


    /// <summary>
    /// Vertex list of one mesh triangle, filled across loop steps; creatMesh reads only its first
    /// three points.
    /// </summary>
    public class triangle
    {
        public List<point> points = new List<point>();
    }
    /// <summary>
    /// One mesh vertex; pointIndex is its slot in pointList.
    /// </summary>
    public class point
    {
        public Vector3 pos;
        public int pointIndex;
        public Vector2 UV;
    }



    /// <summary>
    /// Writes one hand-made triangle straight into the lists; its pointIndex values 0, 1 and 2
    /// match vertex indices only when pointList was empty beforehand.
    /// </summary>
    void drawTest()
    {

        triangle tTmp = new triangle();
        point pointTmp = new point();
        pointTmp.pos = new Vector3(0, 100, 0);
        pointTmp.pointIndex = tTmp.points.Count;
        pointTmp.UV = new Vector2(0.5f, 1);
        tTmp.points.Add(pointTmp);

        point pointTmp_2 = new point();
        pointTmp_2.pos = new Vector3(100, 0, 0);
        pointTmp_2.pointIndex = tTmp.points.Count;
        pointTmp_2.UV = new Vector2(0, 0);
        tTmp.points.Add(pointTmp_2);

        point pointTmp_3 = new point();
        pointTmp_3.pos = new Vector3(-100, 0, 0);
        pointTmp_3.pointIndex = tTmp.points.Count;
        pointTmp_3.UV = new Vector2(1,0);
        tTmp.points.Add(pointTmp_3);

        pointList.Add(pointTmp);
        pointList.Add(pointTmp_2);
        pointList.Add(pointTmp_3);
        triangleList.Add(tTmp);

    }
    void creatMesh()
    {
        if (lineMesh == null)
        {
            lineMesh = new Mesh();
        }

        // Clearing first drops the old triangles, so assigning a shorter vertex array cannot leave
        // indices past its end.
        lineMesh.Clear();

        if (vertices.Length != pointList.Count)
        {
            vertices = new Vector3[pointList.Count];
        }

        if (uvs.Length != pointList.Count)
        {
            uvs = new Vector2[pointList.Count];
        }

        if (triangles.Length != triangleList.Count * 3)
        {
            triangles = new int[triangleList.Count * 3];
        }

        for (int i = 0; i < pointList.Count; i++)
        {
            vertices[i] = pointList[i].pos;
            uvs[i] = pointList[i].UV;
        }

        int pointIndex = 0;
        for (int i = 0; i < triangleList.Count; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                // Each triangle contributes the vertex indices of its first three points, in the
                // order they were added.
                triangles[pointIndex] = triangleList[i].points[j].pointIndex;
                pointIndex++;
            }

        }
        // Vertices are assigned before triangles so the new indices refer to the new vertex count.
        lineMesh.vertices = vertices;
        lineMesh.uv = uvs;
        lineMesh.triangles = triangles;

        meshFilter.mesh = lineMesh;
    }

    /// <summary>
    /// Gizmo debug drawing: the current mesh wireframe in world space, head markers, the line
    /// points and segments in green, a 1000-unit square at the first point, and getWeight samples
    /// scaled by 10.
    /// </summary>
    void showMesh()
    {
        Mesh m = meshFilter.sharedMesh;
        int[] triangles = m.triangles;
        for (int j = 0; j < triangles.Length; j += 3)
        {
            Gizmos.DrawLine(convert2World(m.vertices[triangles[j]]), convert2World(m.vertices[triangles[j + 1]]));
            Gizmos.DrawLine(convert2World(m.vertices[triangles[j]]), convert2World(m.vertices[triangles[j + 2]]));
            Gizmos.DrawLine(convert2World(m.vertices[triangles[j + 1]]), convert2World(m.vertices[triangles[j + 2]]));
        }


        float l_angle = 0;
        if (linePoint.Count > 1)
        {
            //计算和上一个点的角度
            l_angle = Mathf.Tan((linePoint[0].x - linePoint[1].x) / (linePoint[0].y - linePoint[1].y));
        }

        Gizmos.DrawSphere(convert2World(linePoint[0]), 10);

        Gizmos.DrawSphere(convert2World(getRo(control_1_head + linePoint[0], l_angle)), 5);
        Gizmos.DrawSphere(convert2World(getRo(control_2_head + linePoint[0], l_angle)), 5);



        Gizmos.color = Color.red;
        Gizmos.DrawSphere(convert2World(getRo(linePoint[0] + new Vector3(0, height, 0), l_angle)), 3);
        Gizmos.DrawSphere(convert2World(getRo(linePoint[0] + new Vector3(weight, 0, 0), l_angle)), 3);


        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(convert2World(control_1_body * 10 + linePoint[0]), 60);
        Gizmos.DrawSphere(convert2World(control_2_body * 10 + linePoint[0]), 60);


        Gizmos.color = Color.green;
        for (int i = 0; i < linePoint.Count; i++)
        {
            Gizmos.DrawSphere(convert2World(linePoint[i]), 50);
            if (i != 0)
            {
                Gizmos.DrawLine(convert2World(linePoint[i - 1]), convert2World(linePoint[i]));
            }
        }
        Gizmos.DrawLine(convert2World(linePoint[0] + new Vector3()), convert2World(linePoint[0] + new Vector3(1000, 0, 0)));
        Gizmos.DrawLine(convert2World(linePoint[0] + new Vector3(1000, 0, 0)), convert2World(linePoint[0] + new Vector3(1000, 1000, 0)));
        Gizmos.DrawLine(convert2World(linePoint[0] + new Vector3(1000, 1000)), convert2World(linePoint[0] + new Vector3(0, 1000, 0)));
        Gizmos.DrawLine(convert2World(linePoint[0] + new Vector3(0, 1000, 0)), convert2World(linePoint[0] + new Vector3(0, 0, 0)));



        for (int i = 0; i < detailCount * 2; i++)
        {
            float t = (float)i / (float)(detailCount * 2);
            Gizmos.DrawSphere(convert2World(linePoint[0] + new Vector3(getWeight(t) * 10, 1000 - i * 5 * 10, 0)), 10);
        }

    }

    /// <summary>
    /// Maps a local offset to world space through the full transform.
    /// </summary>
    Vector3 convert2World(Vector3 src)
    {
        return transform.TransformPoint(src);
    }

    /// <summary>
    /// Applies the scalar cubic Bezier to each component, from fromPos to toPos via the two control
    /// points.
    /// </summary>
    Vector3 calcBezierCurve(Vector3 fromPos, Vector3 toPos, float t, Vector3 fromControlPoint, Vector3 toControlPoint)
    {


        calcBezierCurveResult.x = calcBezierCurve(fromPos.x, fromControlPoint.x, t, toControlPoint.x, toPos.x);
        calcBezierCurveResult.y = calcBezierCurve(fromPos.y, fromControlPoint.y, t, toControlPoint.y, toPos.y);
        calcBezierCurveResult.z = calcBezierCurve(fromPos.z, fromControlPoint.z, t, toControlPoint.z, toPos.z);

        return calcBezierCurveResult;
    }

    float calcBezierCurve(float p0, float p1, float t, float p2, float p3)
    {
        float v = 0;
        // Bernstein form: t = 0 gives p0, t = 1 gives p3, and p1 and p2 only pull the curve.
        v = p0 * Mathf.Pow(1 - t, 3) + 3 * p1 * t * Mathf.Pow(1 - t, 2) + 3 * p2 * Mathf.Pow(t, 2) * (1 - t) + p3 * Mathf.Pow(t, 3);
        return v;
    }

    /// <summary>
    /// Rotates about the first line point, the centre of the head.
    /// </summary>
    Vector3 getRo(Vector3 oldPoint, float angle)
    {
        return getRoataionPoint(oldPoint, linePoint[0], angle);
    }

    /// <summary>
    /// Rotates in the xy plane by -angle about roationCenter; e.g. offset (0,1) with angle π
    /// becomes (0,-1).
    /// </summary>
    Vector3 getRoataionPoint(Vector3 oldPoint, Vector3 roationCenter, float angle)
    {
        angle = -angle;
        resultV3.x = (oldPoint.x - roationCenter.x) * Mathf.Cos(angle) - (oldPoint.y - roationCenter.y) * Mathf.Sin(angle) + roationCenter.x;
        resultV3.y = (oldPoint.x - roationCenter.x) * Mathf.Sin(angle) + (oldPoint.y - roationCenter.y) * Mathf.Cos(angle) + roationCenter.y;
        return resultV3;
    }

    /// <summary>
    /// Reflects a point across line y = kx + b; e.g. k = 1 and b = 0 map (2,0) to (0,2). A vertical
    /// line reflects about x = P_1.x.
    /// </summary>
    Vector3 getImage(Line line, Vector3 point)
    {
        if (line.isVertical)
        {
            resultV3.y = point.y;
            resultV3.x = 2 * line.P_1.x - point.x;
        }
        else
        {
            resultV3.x = point.x - 2 * (line.k) * ((point.x * line.k) - (point.y) + line.b) / (line.k * line.k + 1);
            resultV3.y = point.y + 2 * ((line.k) * point.x - point.y + line.b) / (line.k * line.k + 1);
        }
        return resultV3;
    }

    /// <summary>
    /// Line through two points in slope-intercept form, with a flag for vertical lines.
    /// </summary>
    public class Line
    {
        public Vector3 P_1;
        public Vector3 P_2;
        public float k;
        public float b;

        public bool isVertical;

        public void calc(Vector3 P_A, Vector3 P_B)
        {
            this.P_1 = P_A;
            this.P_2 = P_B;
            if (P_A.x == P_B.x)
            {
                this.k = 0;
                isVertical = true;
            }
            else
            {
                isVertical = false;
                this.k = (P_A.y - P_B.y) / (P_A.x - P_B.x);
            }
            // b is the y-intercept of y = kx + b through both points; for a vertical pair the
            // division leaves b unusable, but getImage then reads only P_1.
            this.b = (P_A.x * P_B.y - P_B.x * P_A.y) / (P_A.x - P_B.x);

        }
    }

    #region 线上特效
    // 线上贴图绘制预制对象
    public GameObject go_lineFX;

    /// <summary>
    /// Unit direction of the segment currently being laid out.
    /// </summary>
    public Vector3 dir_Line;

    // 线上特效列表
    private List<GameObject> allLineFX = new List<GameObject>();

    /// <summary>
    /// Effect count kept in step with allLineFX by the add and remove methods.
    /// </summary>
    int n_lineFXNum_now = 0;

    /// <summary>
    /// Spacing between effects, in the same units as linePoint.
    /// </summary>
    public float n_lineFXStep = 30f;
    // 代码用于获取显示编辑器的线上的锚点位置
    private List<Vector3> lineAnchor = new List<Vector3>();
    public int l_n_lineFXNum_need;
    private int l_n_FXOrder;
    private GameObject l_readyDestroyFX;
    private int l_n_AnchorNum;
    /// <summary>
    /// 绘制线上特效
    /// 非箭头线上方法
    /// </summary>
    private void SetLineFX()
    {
        // The count is adjusted first so CountLineAnchorPosition has objects to place.
        ChangeLineFXPosAndNum();
        CountLineAnchorPosition();
    }

    /// <summary>
    /// 计算需要的特效数量，
    /// 并据此调整现实的/加载的特效数量
    /// </summary>
    private void ChangeLineFXPosAndNum()
    {
        // floor(sumLength / step); e.g. 95 / 30 gives 3.
        l_n_lineFXNum_need = (int)(sumLength / n_lineFXStep);

        // This early return keeps the loop below finite: AddOneLineFX does nothing without a
        // prefab, so the count would never reach the target.
        if (go_lineFX == null)
        {
            return;
        }

        while (n_lineFXNum_now != l_n_lineFXNum_need)
        {
            if (n_lineFXNum_now > l_n_lineFXNum_need)
            {
                RemoveOneLineFX();
            }
            else
            {
                AddOneLineFX();
            }
        }
    }

    /// <summary>
    /// 减少一个特效，
    /// 并修改现实的/加载的特效数量
    /// </summary>
    private void RemoveOneLineFX()
    {
        // Removes from the end of the list and hands the object back to ObjectPool.
        l_readyDestroyFX = allLineFX[allLineFX.Count - 1];
        allLineFX.Remove(l_readyDestroyFX);
        ObjectPool.instance.destroy_usePool(l_readyDestroyFX);

        n_lineFXNum_now -= 1;
    }

    /// <summary>
    /// 增加一个特效，
    /// 并修改现实的/加载的特效数量
    /// </summary>
    private void AddOneLineFX()
    {
        // 线上特效不存在
        if (go_lineFX == null)
        {
            return;
        }

        // Pooled instance keyed by the prefab name, parented here and hidden until
        // CountLineAnchorPosition places it.
        GameObject tempObj = ObjectPool.instance.getInstance(go_lineFX.name, go_lineFX);
        tempObj.transform.SetParent(transform);
        tempObj.SetActive(false);
        allLineFX.Add(tempObj);

        n_lineFXNum_now += 1;
    }

    /// <summary>
    /// 计算需要的特效对应的锚点的位置
    /// </summary>
    private void CountLineAnchorPosition()
    {
        l_n_FXOrder = 0;
        // Per segment, floor(length / step) is taken as the square root of the squared ratio; e.g.
        // length 95 with step 30 gives 3.
        for (int i = 0; i < linePoint.Count - 1; i++)
        {
            // 获得用于采样的锚点的数量：线段长度 / 采样距离
            l_n_AnchorNum = (int)Mathf.Sqrt((Vector3.SqrMagnitude(linePoint[i + 1] - linePoint[i]) / (n_lineFXStep * n_lineFXStep)));

            // The last segment gets one more anchor, and since j starts at 1 every other segment
            // places one fewer: 95 / 30 gives effects at 30, 60 and 90 from the end on the last
            // segment, but only 30 and 60 elsewhere.
            if (i == linePoint.Count - 2)
            {
                l_n_AnchorNum += 1;
            }

            // 当前线段的方向
            dir_Line = (linePoint[i + 1] - linePoint[i]).normalized;

            for (int j = 1; j < l_n_AnchorNum; j++)
            {
                // Placement stops once the pooled effects run out.
                if (l_n_FXOrder < allLineFX.Count)
                {
                    // Effects are laid back from the segment's end toward its start, step apart,
                    // each with its up axis pointing back along the segment.
                    allLineFX[l_n_FXOrder].transform.localPosition
                        = linePoint[i + 1] - n_lineFXStep * dir_Line * j;

                    allLineFX[l_n_FXOrder].transform.up = -1 * dir_Line;

                    if (!allLineFX[l_n_FXOrder].activeSelf)
                    {
                        allLineFX[l_n_FXOrder].SetActive(true);
                    }

                    l_n_FXOrder += 1;
                }
            }

        }

        // Effects not placed this frame are hidden but kept for reuse.
        for (int i = l_n_FXOrder; i < allLineFX.Count; i++)
        {
            allLineFX[i].SetActive(false);
        }
    }
    #endregion
}

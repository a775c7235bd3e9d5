/*
 * Tests 2D overlap between line segments and between triangles. A Line holds a start point and the
 * vector to its end point. intersects solves for where two such segments cross, and containsPoint
 * tests a point against a triangle's three edges. intersectsTriangleTriangle combines both to
 * decide whether two triangles overlap.
 */
using UnityEngine;

public class Line {
    Vector2 q;
    Vector2 v;

    Line(Vector2 a, Vector2 b) {
        q = new Vector2();
        q.x = a.x;
        q.y = a.y;

        v = new Vector2();
        v.x = b.x - a.x;
        v.y = b.y - a.y;
    }
    public static Line createLineByPositionAndPosition(Vector2 a, Vector2 b) {
        return new Line(a, b);
    }
    /// <summary>
    /// Solves a.q + u·a.v = b.q + v·b.v with 2D cross products, where u is the position along a and
    /// v the position along b, each 0 to 1 on its segment. Example: (0,0)-(2,0) against
    /// (1,-1)-(1,1) gives t=4 and ta=tb=2, so u=v=0.5 and the result is true.
    /// </summary>
    public static bool intersects(Line a, Line b) {
        Vector2 c = new Vector2();
        c.x = b.q.x - a.q.x;
        c.y = b.q.y - a.q.y;

        float t = a.v.x * b.v.y - a.v.y * b.v.x;

        // Parallel or collinear segments have no single crossing point and return false, even when
        // they overlap.
        if (t == 0) {
            return false;
        }

        float ta = (c.x * a.v.y - c.y * a.v.x);
        float tb = (c.x * b.v.y - c.y * b.v.x);
        float u = tb / t;
        float v = ta / t;

        // The tolerance lets a crossing exactly at an endpoint still count despite float rounding.
        float error = .00001f;

        if (u + error < 0 || u - error > 1 || v + error < 0 || v - error > 1) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// A point is inside only if it lies strictly left of all three edges, so the vertices must
    /// wind counter-clockwise. Points on an edge count as outside.
    /// </summary>
    public static bool containsPoint(Vector2[] tri, Vector2 p) {
        int[][] lines = new int[][] {
            new int[] { 0, 1 },
            new int[] { 1, 2 },
            new int[] { 2, 0 },
        };
        foreach (int[] v in lines) {
            Vector2 q = new Vector2();
            q.x = tri[v[1]].x - tri[v[0]].x;
            q.y = tri[v[1]].y - tri[v[0]].y;

            Vector2 r = new Vector2();
            r.x = p.x - tri[v[0]].x;
            r.y = p.y - tri[v[0]].y;

            float cross = q.x * r.y - q.y * r.x;


            if (cross <= 0) {
                return false;
            }
        }
        return true;
    }
    public static bool intersectsTriangleTriangle(Vector2[] a, Vector2[] b) {
        int[][] lines = new int[][] {
            new int[] { 0, 1 },
            new int[] { 1, 2 },
            new int[] { 2, 0 },
        };
        foreach (int[] v in lines) {
            Line t = Line.createLineByPositionAndPosition(a[v[0]], a[v[1]]);

            foreach (int[] d in lines) {
                Line u = Line.createLineByPositionAndPosition(b[d[0]], b[d[1]]);
                if (Line.intersects(t, u)) {
                    return true;
                }
            }
        }
        // Edge tests miss a triangle lying wholly inside the other, so each triangle's vertices
        // are also tested for containment in the other.
        foreach (Vector2 v in a) {
            if (Line.containsPoint(b, v)) {
                return true;
            }
        }
        foreach (Vector2 v in b) {
            if (Line.containsPoint(a, v)) {
                return true;
            }
        }
        return false;
    }
}

/*
 * Draws a filled radar polygon as a UI graphic. Point 0 is the centre, and points 1 to 6 are
 * corner positions registered per attribute type. The mesh is a fan of six triangles from the
 * centre, rebuilt whenever a corner changes.
 */
using NaughtyAttributes;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Random = System.Random;

public class Radar : Graphic
{
    [SerializeField] private Sprite _sprite;
    [SerializeField] private Color _color;

    public float width;
    public float height;
    [SerializeField] private float thickness;

    /// <summary>
    /// There are seven slots, a centre plus six corners, so at most six distinct attribute types
    /// fit.
    /// </summary>
    Vector2[] points = new Vector2[7];
    Dictionary<AttributeType, int> _cornerPositions = new Dictionary<AttributeType, int>();

    int currIndex = 1;

    protected override void Awake()
    {
        base.Awake();
        points[0] = Vector2.zero;
    }

    public void AddAttributeCornerPos(AttributeType type, Vector2 position)
    {
        // A repeated type overwrites its existing slot instead of taking the next index.
        if (_cornerPositions.ContainsKey(type))
        {
            points[_cornerPositions[type]] = position;
        }
        else
        {
            _cornerPositions.Add(type, currIndex);
            points[currIndex] = position;
            currIndex++;
        }
        SetVerticesDirty();
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
        // The pivot is moved to the bottom-left, so corner positions are drawn relative to the
        // rect's lower-left corner.
        rectTransform.pivot = Vector2.zero;
        width = rectTransform.rect.width;
        height = rectTransform.rect.height;
        if (points.Length < 2)
        {
            return;
        }

        for (int i = 0; i < points.Length; i++)
        {
            UIVertex v = UIVertex.simpleVert;
            v.position = points[i];
            v.color = _color;
            vh.AddVert(v);
        }

        // The fan runs around corners 1 to 6 and closes with 6 back to 1. Corners not yet
        // registered stay at the centre and make empty triangles.
        vh.AddTriangle(0, 2, 1);
        vh.AddTriangle(0, 3, 2);
        vh.AddTriangle(0, 4, 3);
        vh.AddTriangle(0, 5, 4);
        vh.AddTriangle(0, 6, 5);
        vh.AddTriangle(0, 1, 6);
    }
}

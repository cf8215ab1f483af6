/*
 * Adds extra horizontal spacing between the characters of a UI Text by editing its mesh. Line
 * turns a line of text into its range in the vertex stream, at six vertices per character.
 * ModifyMesh splits the text on newlines and builds those ranges one after another. It shifts
 * every character after the first in each line right by _textSpacing times its index in the line,
 * then writes each moved vertex back into the quad-based VertexHelper.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Range of one text line within the triangle vertex stream.
/// </summary>
public class Line
{
    private int _startVertexIndex;
    private int _endVertexIndex;
    private int _vertexCount;
    public Line(int startVertexIndex, int length)
    {
        _startVertexIndex = startVertexIndex;
        _endVertexIndex = length * 6 - 1 + startVertexIndex; //UIVertex的八个顶点重复使用过程中由于以及经过重排该处为6个顶点重复使用
        _vertexCount = length * 6;
    }
    public int StartVertexIndex { get { return _startVertexIndex; } }
    public int EndVertexIndex { get { return _endVertexIndex; } }
    public int VertexCount { get { return _vertexCount; } }
}

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    public float _textSpacing = 1;
    override public void ModifyMesh(VertexHelper vh)
    {
        // Nothing to do when the effect is disabled or the mesh is empty.
        if (!this.IsActive() || vh.currentVertCount == 0)
        {
            return;
        }
        Text text = GetComponent<Text>();
        if (text == null)
        {
            Debug.LogError("Missing Text component");
            return;
        }
        List<UIVertex> vertexs = new List<UIVertex>();
        vh.GetUIVertexStream(vertexs);
        int count = vh.currentIndexCount; //当前索引数

        string[] lines = text.text.Split('\n');//1.针对换行，分行修改
        Line[] lineArray = new Line[lines.Length];
        for (int i = 0; i < lineArray.Length; i++)
        {
            if (i == 0)
            {
                // Every line before the last counts one extra character for its newline. Example:
                // "ab\ncd" gives vertices 0 to 17 for the first line (3 characters) and 18 to 29
                // for the second.
                lineArray[i] = new Line(0, lines[i].Length + 1);
            }
            else if (i > 0 && i < lineArray.Length - 1)
            {
                lineArray[i] = new Line(lineArray[i - 1].EndVertexIndex + 1, lines[i].Length + 1);
            }
            else
            {
                lineArray[i] = new Line(lineArray[i - 1].EndVertexIndex + 1, lines[i].Length);
            }
        }
        UIVertex vt;
        for (int i = 0; i < lineArray.Length; i++)
        {
            // Starts one character in, so the first character of each line stays put. (j - start)
            // / 6 is the character's index in the line; for example, the third character moves by
            // 2 × _textSpacing.
            for (int j = lineArray[i].StartVertexIndex + 6; j <= lineArray[i].EndVertexIndex; j++)
            {
                // Skips indices outside the stream.
                if (j < 0 || j >= vertexs.Count)
                    continue;
                vt = vertexs[j];
                vt.position += new Vector3(_textSpacing * ((j - lineArray[i].StartVertexIndex) / 6), 0, 0);
                vertexs[j] = vt;
                // The stream lists each quad as triangles 0,1,2 and 2,3,0, and VertexHelper holds
                // four vertices per quad. So stream slots 0 to 2 map to quad vertices 0 to 2, and
                // slot 4 maps to vertex 3; for example, j = 10 goes to vertex 7. Slots 3 and 5
                // repeat corners already written.
                if (j % 6 <= 2)
                {
                    vh.SetUIVertex(vt, j / 6 * 4 + j % 6);
                }
                if (j % 6 == 4)
                {
                    vh.SetUIVertex(vt, j / 6 * 4 + j % 6 - 1);
                }
            }
        }
    }
}

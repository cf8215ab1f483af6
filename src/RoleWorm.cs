/*
 * Derives a worm's body size from its level and tuning values in ConfigManager. GetNodeGap reads
 * the width cached by GetNewWidth, so GetNewWidth must be called first.
 */
using System;
using UnityEngine;

//蠕虫信息
public class RoleWorm : MonoBehaviour {

    public Wormtype wormType;

    public int level;

    private float nodewith;

    public ushort GetNewNodes()
    {
        // For example, level 1 gives round(10^NodesR1) + 5.
        double nodes = Math.Round(Math.Pow((level) * 10, ConfigManager.NodesR1)) + 5;

        if (nodes > ConfigManager.NodesR2)
        {
            // Counts above NodesR2 are rescaled by raising their ratio to NodesR2 to the power
            // NodesR3.
            nodes = Math.Round(Math.Pow(nodes / ConfigManager.NodesR2, ConfigManager.NodesR3) * ConfigManager.NodesR2);
        }


        ushort rlength = (ushort)(nodes * wormType.r_length);

        // A body never has fewer than ten nodes.
        if (rlength < 10)
        {
            rlength = 10;
        }
        return rlength;
    }

    public float GetNewWidth()
    {
        nodewith = (float)Math.Round(Math.Pow((level) * 10 + ConfigManager.WidthR1, ConfigManager.WidthR2), 2);
        return nodewith;
    }

    public float GetNodeGap()
    {
        return nodewith * ConfigManager.NodegapR;
    }

}

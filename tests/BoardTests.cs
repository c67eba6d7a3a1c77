/*
 * Checks Board.GetFields on a 13 by 13 grid of fields named "row.col". For rolls 1 to 6 from four
 * start fields, the keys must be 0 to n-1, and ring k must hold exactly the fields at hex distance
 * k+1. Rolls 0 and 7 must give an empty dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests
{
    // Hex distance on a board whose odd columns sit half a row further on (odd-q offset coordinates).
    static int Distance(int r1, int c1, int r2, int c2)
    {
        // Worked example from 6.6 to 6.7: z1 = 6 - 3 = 3, z2 = 6 - 3 = 3, x = -1, z = 0, so (1 + 0
        // + 1) / 2 = 1, a neighbour.
        int z1 = r1 - (c1 - (c1 & 1)) / 2, z2 = r2 - (c2 - (c2 & 1)) / 2;
        int x = c1 - c2, z = z1 - z2;
        return (Math.Abs(x) + Math.Abs(z) + Math.Abs(x + z)) / 2;
    }

    [Fact]
    public void GetFieldsGivesTheRingsOfEachRoll()
    {
        Engine.Reset();
        GameObject scripts = new GameObject("Scripts");
        // The holder stays inactive until all 169 fields sit under BoardParent, so Board is
        // enabled only once the grid is complete and Board.Fields can be read.
        scripts.SetActive(false);
        Board board = scripts.AddComponent<Board>();
        board.BoardParent = new GameObject("BoardParent").transform;
        for (int r = 0; r < 13; r++)
            for (int c = 0; c < 13; c++)
                new GameObject(r + "." + c).transform.parent = board.BoardParent;
        scripts.SetActive(true);

        // A centre field in an even column and one in an odd column, a top-edge field and a
        // corner, so rings cut off by the border are checked too.
        foreach ((int row, int col) in new[] { (6, 6), (6, 7), (0, 3), (12, 0) })
        {
            Transform from = Board.Fields[row + "." + col];
            for (int n = 1; n <= 6; n++)
            {
                Dictionary<int, List<Transform>> rings = board.GetFields(from, n);
                Assert.Equal(Enumerable.Range(0, n), rings.Keys.OrderBy(k => k));
                for (int k = 0; k < n; k++)
                {
                    var expected = Board.Fields.Keys.Where(key =>
                    {
                        int[] p = key.Split('.').Select(int.Parse).ToArray();
                        return Distance(row, col, p[0], p[1]) == k + 1;
                    }).OrderBy(x => x);
                    Assert.Equal(expected, rings[k].Select(t => t.name).OrderBy(x => x));
                }
            }
            Assert.Empty(board.GetFields(from, 0));
            Assert.Empty(board.GetFields(from, 7));
        }
    }
}

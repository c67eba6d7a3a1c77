/*
 * Indexes the fields of a hex board by their "row.column" names and, given a starting field and a
 * die value, finds every field 1 up to that many steps away, grouped by distance. Awake must run
 * first: it fills the static Fields lookup from BoardParent's direct children, and every other
 * method reads only that lookup. GetFields parses the start field's name into a row and a column,
 * then calls dice1 up to dice6. Each of those probes a fixed set of row and column offsets making
 * up one ring of that radius and keeps the offsets whose key exists in Fields. The offsets depend
 * on whether the column is even or odd: in an even column the diagonal side neighbours sit one row
 * lower, in an odd column one row higher.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity component that owns the board lookup. Because Fields is static, the queries work against
/// whichever Board ran Awake last, not against the instance they are called on.
/// </summary>
public class Board : MonoBehaviour
{
    /// <summary>
    /// Only the direct children of this transform are registered. Each child name must be an
    /// integer row, a dot and an integer column, written the way C# formats ints (for example
    /// "3.4"). Lookups rebuild keys by concatenating ints, so a child named "03.4" would parse in
    /// GetFields but would never be found as anyone's neighbour.
    /// </summary>
    public Transform BoardParent;
    public List<Transform> Player1Goal;
    public List<Transform> Player2Goal;

    /// <summary>
    /// Shared by every Board instance and by any other script. It is null until the first Awake, so
    /// calling GetFields or any diceN earlier throws a NullReferenceException. A second Board's
    /// Awake replaces the whole map.
    /// </summary>
    public static Dictionary<string, Transform> Fields;

    /// <summary>
    /// Unity does not fix the Awake order between different objects. Other scripts should therefore
    /// query the board from Start or later, not from their own Awake.
    /// </summary>
    private void Awake()
    {
        // Building a new dictionary instead of clearing the old one means a repeated Awake starts
        // from an empty map and cannot collide with its own earlier entries.
        Fields = new Dictionary<string, Transform>();
        for (int i = 0; i < BoardParent.childCount; i++)
        {
            // Dictionary.Add throws ArgumentException if two children share a name, which stops
            // registration partway through. GetChild(i) is called twice but returns the same
            // child, so key and value always belong together.
            Fields.Add(BoardParent.GetChild(i).name, BoardParent.GetChild(i));
        }
	}
    /// <summary>
    /// Returns the fields reachable on the ring of each distance from 1 to dice, keyed by distance
    /// minus one. Example: a transform named "4.2" with dice 2 gives key 0 with the six neighbours
    /// of row 4, column 2, and key 1 with the twelve fields two steps away. Only the transform's
    /// name is used, so it need not be a child of BoardParent. The start field itself never
    /// appears, because no ring probes offset zero in both row and column.
    /// </summary>
    public Dictionary<int, List<Transform>> GetFields(Transform tra, int dice)
    {
        // Stays empty when dice is 0, negative or above 6, because no branch below matches those
        // values.
        Dictionary<int, List<Transform>> list = new Dictionary<int, List<Transform>>();
        string name = tra.name;
        // "4.2" splits into "4" and "2". A name without a dot makes posForField[1] throw
        // IndexOutOfRangeException. A non-numeric part makes int.Parse throw FormatException. Any
        // parts after a second dot are ignored.
        string[] posForField = name.Split('.');
        // A negative row such as "-1" parses normally. Rows and columns can go negative, and the
        // modulo parity checks in the ring methods still sort negative odd columns into the odd
        // branch.
        int row = int.Parse(posForField[0]);
        int column = int.Parse(posForField[1]);

        // The branches are cumulative: each higher value repeats every call of the value below and
        // adds one more ring. Each diceN depends only on row and column, so the calls are
        // independent of one another and their order affects only the order of the keys.
        if (dice == 1)
        {
            // With a roll of 1 the result has exactly one key, 0.
            list.Add(0, dice1(row, column));
        }
        else if (dice == 2)
        {
            list.Add(0, dice1(row, column));
            list.Add(1, dice2(row, column));
        }
        else if (dice == 3) 
        {
            list.Add(0, dice1(row, column));
            list.Add(1, dice2(row, column));
            list.Add(2, dice3(row, column));
        }
        else if (dice == 4)
        {
            list.Add(0, dice1(row, column));
            list.Add(1, dice2(row, column));
            list.Add(2, dice3(row, column));
            list.Add(3, dice4(row, column));
        }
        else if (dice == 5)
        {
            list.Add(0, dice1(row, column));
            list.Add(1, dice2(row, column));
            list.Add(2, dice3(row, column));
            list.Add(3, dice4(row, column));
            list.Add(4, dice5(row, column));
        }
        else if (dice == 6)
        {
            // For a roll of 6 the six rings hold up to 6 + 12 + 18 + 24 + 30 + 36 = 126 fields on
            // an open board, and fewer near the edges.
            list.Add(0, dice1(row, column));
            list.Add(1, dice2(row, column));
            list.Add(2, dice3(row, column));
            list.Add(3, dice4(row, column));
            list.Add(4, dice5(row, column));
            list.Add(5, dice6(row, column));
        }
        // Every key from 0 to dice - 1 is present even when its ring lies entirely off the board.
        // Callers may therefore receive empty lists and should not treat a missing key as "off the
        // board".
        return list;
    }

    /// <summary>
    /// Returns the up to six direct neighbours of a field. Four of them do not depend on parity:
    /// the fields above and below in the same column, and the same row in the columns to the left
    /// and right. The two remaining diagonal ones depend on column parity. Every other ring method
    /// uses the same notion of a step, so it defines what "distance" means on this board.
    /// </summary>
    public List<Transform> dice1(int row, int column)
    {
        List<Transform> list = new List<Transform>();
        // The key is built twice, once for ContainsKey and once for the indexer. "row + 1 + ..."
        // works without brackets because addition runs left to right, so row + 1 is computed as a
        // number before the dot is appended.
        if (Fields.ContainsKey((row + 1) + "." + column))
        {
            list.Add(Fields[row + 1 + "." + column]);
        }
        if (Fields.ContainsKey((row - 1) + "." + column))
        {
            list.Add(Fields[row - 1 + "." + column]);
        }
        // The column offsets need their brackets. Without them, "4." + column - 1 does not
        // compile, and "4." + column + 1 would concatenate to "4.21" instead of "4.1".
        if (Fields.ContainsKey((row) + "." + (column - 1) ))
        {
            list.Add(Fields[row + "." + (column - 1)]);
        }
        if (Fields.ContainsKey((row) + "." + (column + 1)))
        {
            list.Add(Fields[row + "." + (column + 1)]);
        }
        // In an even column the diagonal neighbours are at row - 1. For example, "4.2" gets "3.3"
        // and "3.1", while "4.3" in the odd branch gets "5.4" and "5.2". In C#, -3 % 2 is -1, not
        // 1, so a negative odd column also lands in the else branch.
        if (column % 2 == 0) //für grade reihen (zwei zusätzlich nach unten)
        {
            if (Fields.ContainsKey((row - 1) + "." + (column + 1)))
            {
                list.Add(Fields[row - 1 + "." + (column + 1)]);
            }
            if (Fields.ContainsKey((row - 1) + "." + (column - 1)))
            {
                list.Add(Fields[row - 1 + "." + (column - 1)]);
            }
            //sonst für ungerade reihen (zwei zusätzlich nach oben)
        }
        else
        {
            // Mirror of the even case: an odd column's diagonal neighbours lie one row higher.
            if (Fields.ContainsKey((row +1) + "." + (column + 1)))
            {
                list.Add(Fields[row + 1 + "." + (column + 1)]);
            }
            if (Fields.ContainsKey((row + 1) + "." + (column - 1)))
            {
                list.Add(Fields[row + 1 + "." + (column - 1)]);
            }
        }
        // Holds at most six entries, each offset probed once, so no field repeats. Near an edge
        // the list shrinks, and it is empty for a field with no registered neighbours.
        return list;
    }

    /// <summary>
    /// Returns the ring of up to twelve fields exactly two steps away. Two straight steps give row
    /// ± 2 in the same column and the same row two columns over. Columns two away then contribute
    /// three rows each, and the adjacent columns contribute two rows each, whose positions depend
    /// on parity.
    /// </summary>
    public List<Transform> dice2(int row, int column)
    {
        List<Transform> list = new List<Transform>();
        // Moving two rows up or down stays in the same column, so this holds for either parity.
        if (Fields.ContainsKey((row + 2) + "." + column))
        {
            list.Add(Fields[row + 2 + "." + column]);
        }
        if (Fields.ContainsKey((row - 2) + "." + column))
        {
            list.Add(Fields[row - 2 + "." + column]);
        }
        if (Fields.ContainsKey((row) + "." + (column - 2)))
        {
            list.Add(Fields[row + "." + (column - 2)]);
        }
        if (Fields.ContainsKey((row) + "." + (column + 2)))
        {
            list.Add(Fields[row + "." + (column + 2)]);
        }

        // Together with the same-row checks above, these give rows row - 1 to row + 1 in each
        // column two away. Two columns over, the half-row shift of a single column cancels, which
        // is why this part needs no parity test.
        if (Fields.ContainsKey((row - 1) + "." + (column + 2)))
        {
            list.Add(Fields[row - 1 +  "." + (column + 2)]);
        }
        if (Fields.ContainsKey((row + 1) + "." + (column + 2)))
        {
            list.Add(Fields[row + 1 + "." + (column + 2)]);
        }
        if (Fields.ContainsKey((row - 1) + "." + (column - 2)))
        {
            list.Add(Fields[row - 1 + "." + (column - 2)]);
        }
        if (Fields.ContainsKey((row + 1) + "." + (column - 2)))
        {
            list.Add(Fields[row + 1 + "." + (column - 2)]);
        }
        // In an even column the adjacent columns hold distance-one fields at rows row - 1 and row.
        // The distance-two fields there are therefore the next ones out, at row + 1 and row - 2.
        // For "4.2" these are "5.1", "5.3", "2.1" and "2.3".
        if (column % 2 == 0) //für grade reihen (zwei zusätzlich nach unten)
        {
            if (Fields.ContainsKey((row + 1) + "." + (column - 1)))
            {
                list.Add(Fields[row + 1 + "." + (column - 1)]);
            }
            if (Fields.ContainsKey((row + 1) + "." + (column + 1)))
            {
                list.Add(Fields[row + 1 + "." + (column + 1)]);
            }
            if (Fields.ContainsKey((row - 2) + "." + (column - 1)))
            {
                list.Add(Fields[row - 2 + "." + (column - 1)]);
            }
            if (Fields.ContainsKey((row - 2) + "." + (column + 1)))
            {
                list.Add(Fields[row - 2 + "." + (column + 1)]);
            }
            //sonst für ungerade reihen (zwei zusätzlich nach oben)
        }
        else
        {
            // The odd branch shifts the same pattern one row up: the adjacent columns'
            // distance-one fields are at row and row + 1, so distance two falls at row - 1 and row
            // + 2.
            if (Fields.ContainsKey((row - 1) + "." + (column - 1)))
            {
                list.Add(Fields[row - 1 + "." + (column - 1)]);
            }
            if (Fields.ContainsKey((row - 1) + "." + (column + 1)))
            {
                list.Add(Fields[row - 1 + "." + (column + 1)]);
            }
            if (Fields.ContainsKey((row + 2) + "." + (column - 1)))
            {
                list.Add(Fields[row + 2 + "." + (column - 1)]);
            }
            if (Fields.ContainsKey((row + 2) + "." + (column + 1)))
            {
                list.Add(Fields[row + 2 + "." + (column + 1)]);
            }
        }
        // At most twelve entries. Fields closer than two steps are never included, so GetFields
        // keeps each distance in its own list.
        return list;
    }

    /// <summary>
    /// Returns the ring of up to eighteen fields exactly three steps away. The existing
    /// "row,column" group comments name the absolute row and column offsets being probed. The
    /// groups before the parity test are symmetric and hold for both parities; the rest depend on
    /// the column's parity.
    /// </summary>
    public List<Transform> dice3(int row, int column)
    {
        List<Transform> list = new List<Transform>();
        // Straight three-step moves in the same column, plus the same row three columns left and
        // right, apply regardless of parity.
        if (Fields.ContainsKey((row + 3) + "." + column))
        {
            list.Add(Fields[row + 3 + "." + column]);
        }
        if (Fields.ContainsKey((row - 3) + "." + column))
        {
            list.Add(Fields[row - 3 + "." + column]);
        }
        if (Fields.ContainsKey((row) + "." + (column - 3)))
        {
            list.Add(Fields[row + "." + (column - 3)]);
        }
        if (Fields.ContainsKey((row) + "." + (column + 3)))
        {
            list.Add(Fields[row + "." + (column + 3)]);
        }
        //--
        //1,3
        if (Fields.ContainsKey((row - 1) + "." + (column + 3)))
        {
            // Columns three away have the opposite parity from this one, so they get four rows in
            // total. This unconditional group supplies the middle rows row - 1 to row + 1, and the
            // parity branch adds the fourth.
            list.Add(Fields[row - 1 + "." + (column + 3)]);
        }
        if (Fields.ContainsKey((row + 1) + "." + (column + 3)))
        {
            list.Add(Fields[row + 1 + "." + (column + 3)]);
        }
        if (Fields.ContainsKey((row - 1) + "." + (column - 3)))
        {
            list.Add(Fields[row - 1 + "." + (column - 3)]);
        }
        if (Fields.ContainsKey((row + 1) + "." + (column - 3)))
        {
            list.Add(Fields[row + 1 + "." + (column - 3)]);
        }
        //--
        //2, 2
        if (Fields.ContainsKey((row - 2) + "." + (column - 2)))
        {
            // Two columns over the shift cancels again, so the corners at row ± 2 in columns ± 2
            // need no parity test. They are the only distance-three fields in those columns,
            // because the rows in between are two steps away.
            list.Add(Fields[row -2  + "." + (column - 2)]);
        }
        if (Fields.ContainsKey((row - 2) + "." + (column + 2)))
        {
            list.Add(Fields[row - 2 + "." + (column + 2)]);
        }
        if (Fields.ContainsKey((row + 2) + "." + (column -2)))
        {
            list.Add(Fields[row + 2 + "." + (column -2)]);
        }
        if (Fields.ContainsKey((row + 2) + "." + (column + 2)))
        {
            list.Add(Fields[row + 2 + "." + (column + 2)]);
        }
        //--
        if (column % 2 == 0) //für grade reihen (zwei zusätzlich nach unten)
        {
            //3,1
            if (Fields.ContainsKey((row - 3) + "." + (column - 1)))
            {
                // Even column: the adjacent columns get row - 3 and row + 2, one row beyond
                // dice2's row - 2 and row + 1. The columns three away get row - 2 as their fourth
                // row, giving rows row - 2 to row + 1. For "4.2" the adjacent-column fields are
                // "1.1", "1.3", "6.1" and "6.3".
                list.Add(Fields[row - 3 + "." + (column - 1)]);
            }
            if (Fields.ContainsKey((row - 3) + "." + (column + 1)))
            {
                list.Add(Fields[row - 3 + "." + (column + 1)]);
            }
            //--
            //2,3
            if (Fields.ContainsKey((row - 2) + "." + (column - 3)))
            {
                list.Add(Fields[row - 2 + "." + (column - 3)]);
            }
            if (Fields.ContainsKey((row - 2) + "." + (column + 3)))
            {
                list.Add(Fields[row - 2 + "." + (column + 3)]);
            }
            //--
            //2,1
            if (Fields.ContainsKey((row + 2) + "." + (column - 1)))
            {
                list.Add(Fields[row + 2 + "." + (column - 1)]);
            }
            if (Fields.ContainsKey((row + 2) + "." + (column + 1)))
            {
                list.Add(Fields[row + 2 + "." + (column + 1)]);
            }
            //--
            //sonst für ungerade reihen (zwei zusätzlich nach oben)
        }
        else
        {
            //3,1
            if (Fields.ContainsKey((row + 3) + "." + (column - 1)))
            {
                // The odd branch negates the parity-dependent row offsets. The adjacent columns
                // get row + 3 and row - 2, and the columns three away extend to row + 2, giving
                // rows row - 1 to row + 2.
                list.Add(Fields[row + 3 + "." + (column - 1)]);
            }
            if (Fields.ContainsKey((row + 3) + "." + (column + 1)))
            {
                list.Add(Fields[row + 3 + "." + (column + 1)]);
            }
            //--
            //2,3
            if (Fields.ContainsKey((row + 2) + "." + (column - 3)))
            {
                list.Add(Fields[row + 2 + "." + (column - 3)]);
            }
            if (Fields.ContainsKey((row + 2) + "." + (column + 3)))
            {
                list.Add(Fields[row + 2 + "." + (column + 3)]);
            }
            //--
            //2,1
            if (Fields.ContainsKey((row - 2) + "." + (column - 1)))
            {
                list.Add(Fields[row - 2 + "." + (column - 1)]);
            }
            if (Fields.ContainsKey((row - 2) + "." + (column + 1)))
            {
                list.Add(Fields[row - 2 + "." + (column + 1)]);
            }
            //--
        }
        // At most eighteen entries, with no field repeated and none closer than three steps.
        return list;
    }


    /// <summary>
    /// Returns the ring of up to twenty-four fields exactly four steps away. Columns four away have
    /// the same parity and get five rows. Columns one to three away get two rows each, placed by
    /// parity.
    /// </summary>
    public List<Transform> dice4(int row, int column)
    {
        List<Transform> list = new List<Transform>();
        // Straight four-step moves in the same column, and in the same row four columns over,
        // apply to both parities.
        if (Fields.ContainsKey((row + 4) + "." + column))
        {
            list.Add(Fields[row + 4 + "." + column]);
        }
        if (Fields.ContainsKey((row - 4) + "." + column))
        {
            list.Add(Fields[row - 4 + "." + column]);
        }
        if (Fields.ContainsKey((row) + "." + (column - 4)))
        {
            list.Add(Fields[row + "." + (column - 4)]);
        }
        if (Fields.ContainsKey((row) + "." + (column + 4)))
        {
            list.Add(Fields[row + "." + (column + 4)]);
        }
        //--
        //1,4
        if (Fields.ContainsKey((row - 1) + "." + (column + 4)))
        {
            // With the "2,4" groups inside the branches, columns four away cover rows row - 2 to
            // row + 2. Over an even column distance the shift cancels, so these five rows do not
            // depend on parity.
            list.Add(Fields[row - 1 + "." + (column + 4)]);
        }
        if (Fields.ContainsKey((row + 1) + "." + (column + 4)))
        {
            list.Add(Fields[row + 1 + "." + (column + 4)]);
        }
        if (Fields.ContainsKey((row - 1) + "." + (column - 4)))
        {
            list.Add(Fields[row - 1 + "." + (column - 4)]);
        }
        if (Fields.ContainsKey((row + 1) + "." + (column - 4)))
        {
            list.Add(Fields[row + 1 + "." + (column - 4)]);
        }
        //--
        if (column % 2 == 0) //für grade reihen (zwei zusätzlich nach unten)
        {
            //4,1
            if (Fields.ContainsKey((row - 4) + "." + (column - 1)))
            {
                // Even column: the adjacent columns get row - 4 and row + 3, the columns two away
                // get row - 3 and row + 3, and the columns three away get row - 3 and row + 2.
                // Each pair lies one step beyond the matching pair in dice3. For "4.2" the
                // adjacent-column fields are "0.1", "0.3", "7.1" and "7.3".
                list.Add(Fields[row - 4 + "." + (column - 1)]);
            }
            if (Fields.ContainsKey((row - 4) + "." + (column + 1)))
            {
                list.Add(Fields[row - 4 + "." + (column + 1)]);
            }
            //--
            //3,2
            if (Fields.ContainsKey((row - 3) + "." + (column - 2)))
            {
                list.Add(Fields[row - 3 + "." + (column - 2)]);
            }
            if (Fields.ContainsKey((row - 3) + "." + (column + 2)))
            {
                list.Add(Fields[row - 3 + "." + (column + 2)]);
            }
            //--
            //3,3
            if (Fields.ContainsKey((row - 3) + "." + (column - 3)))
            {
                list.Add(Fields[row - 3 + "." + (column - 3)]);
            }
            if (Fields.ContainsKey((row - 3) + "." + (column + 3)))
            {
                list.Add(Fields[row - 3 + "." + (column + 3)]);
            }
            //--
            //2,4
            if (Fields.ContainsKey((row - 2) + "." + (column - 4)))
            {
                // Both "2,4" groups appear in this branch and again in the odd branch with the
                // same offsets. So the result for columns four away is identical for both
                // parities; only the order in the list differs.
                list.Add(Fields[row - 2 + "." + (column - 4)]);
            }
            if (Fields.ContainsKey((row - 2) + "." + (column + 4)))
            {
                list.Add(Fields[row - 2 + "." + (column + 4)]);
            }
            //--
            //2,4
            if (Fields.ContainsKey((row + 2) + "." + (column - 4)))
            {
                list.Add(Fields[row + 2 + "." + (column - 4)]);
            }
            if (Fields.ContainsKey((row + 2) + "." + (column + 4)))
            {
                list.Add(Fields[row + 2 + "." + (column + 4)]);
            }
            //--
            //2,3
            if (Fields.ContainsKey((row + 2) + "." + (column - 3)))
            {
                list.Add(Fields[row + 2 + "." + (column - 3)]);
            }
            if (Fields.ContainsKey((row + 2) + "." + (column + 3)))
            {
                list.Add(Fields[row + 2 + "." + (column + 3)]);
            }
            //--
            //3,2
            if (Fields.ContainsKey((row + 3) + "." + (column - 2)))
            {
                list.Add(Fields[row + 3 + "." + (column - 2)]);
            }
            if (Fields.ContainsKey((row + 3) + "." + (column + 2)))
            {
                list.Add(Fields[row + 3 + "." + (column + 2)]);
            }
            //--
            //3,1
            if (Fields.ContainsKey((row + 3) + "." + (column - 1)))
            {
                list.Add(Fields[row + 3 + "." + (column - 1)]);
            }
            if (Fields.ContainsKey((row + 3) + "." + (column + 1)))
            {
                list.Add(Fields[row + 3 + "." + (column + 1)]);
            }
            //--
            //sonst für ungerade reihen (zwei zusätzlich nach oben)
        }
        else
        {
            //4,1
            if (Fields.ContainsKey((row + 4) + "." + (column - 1)))
            {
                // Odd column: the same offsets as the even branch with each parity-dependent row
                // offset negated, shifting everything one row the other way.
                list.Add(Fields[row + 4 + "." + (column - 1)]);
            }
            if (Fields.ContainsKey((row + 4) + "." + (column + 1)))
            {
                list.Add(Fields[row + 4 + "." + (column + 1)]);
            }
            //--
            //3,2
            if (Fields.ContainsKey((row + 3) + "." + (column - 2)))
            {
                list.Add(Fields[row + 3 + "." + (column - 2)]);
            }
            if (Fields.ContainsKey((row + 3) + "." + (column + 2)))
            {
                list.Add(Fields[row + 3 + "." + (column + 2)]);
            }
            //--
            //3,3
            if (Fields.ContainsKey((row + 3) + "." + (column - 3)))
            {
                list.Add(Fields[row + 3 + "." + (column - 3)]);
            }
            if (Fields.ContainsKey((row + 3) + "." + (column + 3)))
            {
                list.Add(Fields[row + 3 + "." + (column + 3)]);
            }
            //--
            //2,4
            if (Fields.ContainsKey((row + 2) + "." + (column - 4)))
            {
                list.Add(Fields[row + 2 + "." + (column - 4)]);
            }
            if (Fields.ContainsKey((row + 2) + "." + (column + 4)))
            {
                list.Add(Fields[row + 2 + "." + (column + 4)]);
            }
            //--
            //2,4
            if (Fields.ContainsKey((row - 2) + "." + (column - 4)))
            {
                list.Add(Fields[row - 2 + "." + (column - 4)]);
            }
            if (Fields.ContainsKey((row - 2) + "." + (column + 4)))
            {
                list.Add(Fields[row - 2 + "." + (column + 4)]);
            }
            //--
            //2,3
            if (Fields.ContainsKey((row - 2) + "." + (column - 3)))
            {
                list.Add(Fields[row - 2 + "." + (column - 3)]);
            }
            if (Fields.ContainsKey((row - 2) + "." + (column + 3)))
            {
                list.Add(Fields[row - 2 + "." + (column + 3)]);
            }
            //--
            //3,2
            if (Fields.ContainsKey((row - 3) + "." + (column - 2)))
            {
                list.Add(Fields[row - 3 + "." + (column - 2)]);
            }
            if (Fields.ContainsKey((row - 3) + "." + (column + 2)))
            {
                list.Add(Fields[row - 3 + "." + (column + 2)]);
            }
            //--
            //3,1
            if (Fields.ContainsKey((row - 3) + "." + (column - 1)))
            {
                list.Add(Fields[row - 3 + "." + (column - 1)]);
            }
            if (Fields.ContainsKey((row - 3) + "." + (column + 1)))
            {
                list.Add(Fields[row - 3 + "." + (column + 1)]);
            }
            //--
        }
        // At most twenty-four entries on an open board. Fields three or fewer steps away are
        // handled by the smaller rings.
        return list;
    }

    /// <summary>
    /// Returns the ring of up to thirty fields exactly five steps away. Columns five away have the
    /// opposite parity and get six rows. Columns four away keep their parity and get two rows, at
    /// row ± 3. The adjacent columns and those two and three away get two rows each, placed by
    /// parity.
    /// </summary>
    public List<Transform> dice5(int row, int column)
    {
        List<Transform> list = new List<Transform>();
        // Straight five-step moves apply to both parities.
        if (Fields.ContainsKey((row + 5) + "." + column))
        {
            list.Add(Fields[row + 5 + "." + column]);
        }
        if (Fields.ContainsKey((row - 5) + "." + column))
        {
            list.Add(Fields[row - 5 + "." + column]);
        }
        if (Fields.ContainsKey((row) + "." + (column - 5)))
        {
            list.Add(Fields[row + "." + (column - 5)]);
        }
        if (Fields.ContainsKey((row) + "." + (column + 5)))
        {
            list.Add(Fields[row + "." + (column + 5)]);
        }
        //--
        //1,5
        if (Fields.ContainsKey((row - 1) + "." + (column + 5)))
        {
            // This group gives rows row - 1 to row + 1 in columns five away. The branches add the
            // other three rows: row - 3, row - 2 and row + 2 for an even column, so rows row - 3
            // to row + 2; row + 3, row + 2 and row - 2 for an odd one, so rows row - 2 to row + 3.
            list.Add(Fields[row - 1 + "." + (column + 5)]);
        }
        if (Fields.ContainsKey((row + 1) + "." + (column + 5)))
        {
            list.Add(Fields[row + 1 + "." + (column + 5)]);
        }
        if (Fields.ContainsKey((row - 1) + "." + (column - 5)))
        {
            list.Add(Fields[row - 1 + "." + (column - 5)]);
        }
        if (Fields.ContainsKey((row + 1) + "." + (column - 5)))
        {
            list.Add(Fields[row + 1 + "." + (column - 5)]);
        }
        //--
        if (column % 2 == 0) //für grade reihen (zwei zusätzlich nach unten)
        {
            //5,1
            if (Fields.ContainsKey((row - 5) + "." + (column - 1)))
            {
                // Even column: the adjacent columns get row - 5 and row + 4, the columns two away
                // get row ± 4, the columns three away get row - 4 and row + 3, and the columns
                // four away get row ± 3. Example for "4.2": the adjacent-column fields are "-1.1",
                // "-1.3", "8.1" and "8.3". The negative row simply fails the lookup unless a child
                // is named that way.
                list.Add(Fields[row - 5 + "." + (column - 1)]);
            }
            if (Fields.ContainsKey((row - 5) + "." + (column + 1)))
            {
                list.Add(Fields[row - 5 + "." + (column + 1)]);
            }

            //4,2
            if (Fields.ContainsKey((row - 4) + "." + (column - 2)))
            {
                list.Add(Fields[row - 4 + "." + (column - 2)]);
            }
            if (Fields.ContainsKey((row - 4) + "." + (column + 2)))
            {
                list.Add(Fields[row - 4 + "." + (column + 2)]);
            }

            //4,3
            if (Fields.ContainsKey((row - 4) + "." + (column - 3)))
            {
                list.Add(Fields[row - 4 + "." + (column - 3)]);
            }
            if (Fields.ContainsKey((row - 4) + "." + (column + 3)))
            {
                list.Add(Fields[row - 4 + "." + (column + 3)]);
            }

            //3,4
            if (Fields.ContainsKey((row - 3) + "." + (column - 4)))
            {
                list.Add(Fields[row - 3 + "." + (column - 4)]);
            }
            if (Fields.ContainsKey((row - 3) + "." + (column + 4)))
            {
                list.Add(Fields[row - 3 + "." + (column + 4)]);
            }

            //3,5
            if (Fields.ContainsKey((row - 3) + "." + (column - 5)))
            {
                // The "3,5" and "2,5" groups fill in the parity-dependent rows of the columns five
                // away.
                list.Add(Fields[row - 3 + "." + (column - 5)]);
            }
            if (Fields.ContainsKey((row - 3) + "." + (column + 5)))
            {
                list.Add(Fields[row - 3 + "." + (column + 5)]);
            }
            //2,5
            if (Fields.ContainsKey((row - 2) + "." + (column - 5)))
            {
                list.Add(Fields[row - 2 + "." + (column - 5)]);
            }
            if (Fields.ContainsKey((row - 2) + "." + (column + 5)))
            {
                list.Add(Fields[row - 2 + "." + (column + 5)]);
            }
            //2,5 --
            if (Fields.ContainsKey((row + 2) + "." + (column - 5)))
            {
                list.Add(Fields[row + 2 + "." + (column - 5)]);
            }
            if (Fields.ContainsKey((row + 2) + "." + (column + 5)))
            {
                list.Add(Fields[row + 2 + "." + (column + 5)]);
            }
            //3,4
            if (Fields.ContainsKey((row + 3) + "." + (column - 4)))
            {
                // Columns four away get row ± 3 in this branch and again in the odd branch, so
                // this part is the same for both parities.
                list.Add(Fields[row + 3 + "." + (column - 4)]);
            }
            if (Fields.ContainsKey((row + 3) + "." + (column + 4)))
            {
                list.Add(Fields[row + 3 + "." + (column + 4)]);
            }

            //3,3
            if (Fields.ContainsKey((row + 3) + "." + (column - 3)))
            {
                list.Add(Fields[row + 3 + "." + (column - 3)]);
            }
            if (Fields.ContainsKey((row + 3) + "." + (column + 3)))
            {
                list.Add(Fields[row + 3 + "." + (column + 3)]);
            }

            //4,2
            if (Fields.ContainsKey((row + 4) + "." + (column - 2)))
            {
                list.Add(Fields[row + 4 + "." + (column - 2)]);
            }
            if (Fields.ContainsKey((row + 4) + "." + (column + 2)))
            {
                list.Add(Fields[row + 4 + "." + (column + 2)]);
            }
            //4,1
            if (Fields.ContainsKey((row + 4) + "." + (column - 1)))
            {
                list.Add(Fields[row + 4 + "." + (column - 1)]);
            }
            if (Fields.ContainsKey((row + 4) + "." + (column + 1)))
            {
                list.Add(Fields[row + 4 + "." + (column + 1)]);
            }
            //--
            //sonst für ungerade reihen (zwei zusätzlich nach oben)
        }
        else
        {
            //5,1
            if (Fields.ContainsKey((row + 5) + "." + (column - 1)))
            {
                // Odd column: the same table with the parity-dependent row offsets negated. The
                // adjacent columns get row + 5 and row - 4, and the columns three away get row + 4
                // and row - 3.
                list.Add(Fields[row + 5 + "." + (column - 1)]);
            }
            if (Fields.ContainsKey((row + 5) + "." + (column + 1)))
            {
                list.Add(Fields[row + 5 + "." + (column + 1)]);
            }

            //4,2
            if (Fields.ContainsKey((row + 4) + "." + (column - 2)))
            {
                list.Add(Fields[row + 4 + "." + (column - 2)]);
            }
            if (Fields.ContainsKey((row + 4) + "." + (column + 2)))
            {
                list.Add(Fields[row + 4 + "." + (column + 2)]);
            }

            //4,3
            if (Fields.ContainsKey((row + 4) + "." + (column - 3)))
            {
                list.Add(Fields[row + 4 + "." + (column - 3)]);
            }
            if (Fields.ContainsKey((row + 4) + "." + (column + 3)))
            {
                list.Add(Fields[row + 4 + "." + (column + 3)]);
            }

            //3,4
            if (Fields.ContainsKey((row + 3) + "." + (column - 4)))
            {
                list.Add(Fields[row + 3 + "." + (column - 4)]);
            }
            if (Fields.ContainsKey((row + 3) + "." + (column + 4)))
            {
                list.Add(Fields[row + 3 + "." + (column + 4)]);
            }

            //3,5
            if (Fields.ContainsKey((row + 3) + "." + (column - 5)))
            {
                list.Add(Fields[row + 3 + "." + (column - 5)]);
            }
            if (Fields.ContainsKey((row + 3) + "." + (column + 5)))
            {
                list.Add(Fields[row + 3 + "." + (column + 5)]);
            }
            //2,5
            if (Fields.ContainsKey((row + 2) + "." + (column - 5)))
            {
                list.Add(Fields[row + 2 + "." + (column - 5)]);
            }
            if (Fields.ContainsKey((row + 2) + "." + (column + 5)))
            {
                list.Add(Fields[row + 2 + "." + (column + 5)]);
            }
            //2,5 --
            if (Fields.ContainsKey((row - 2) + "." + (column - 5)))
            {
                list.Add(Fields[row - 2 + "." + (column - 5)]);
            }
            if (Fields.ContainsKey((row - 2) + "." + (column + 5)))
            {
                list.Add(Fields[row - 2 + "." + (column + 5)]);
            }
            //3,4
            if (Fields.ContainsKey((row - 3) + "." + (column - 4)))
            {
                list.Add(Fields[row - 3 + "." + (column - 4)]);
            }
            if (Fields.ContainsKey((row - 3) + "." + (column + 4)))
            {
                list.Add(Fields[row - 3 + "." + (column + 4)]);
            }

            //3,3
            if (Fields.ContainsKey((row - 3) + "." + (column - 3)))
            {
                list.Add(Fields[row - 3 + "." + (column - 3)]);
            }
            if (Fields.ContainsKey((row - 3) + "." + (column + 3)))
            {
                list.Add(Fields[row - 3 + "." + (column + 3)]);
            }

            //4,2
            if (Fields.ContainsKey((row - 4) + "." + (column - 2)))
            {
                list.Add(Fields[row - 4 + "." + (column - 2)]);
            }
            if (Fields.ContainsKey((row - 4) + "." + (column + 2)))
            {
                list.Add(Fields[row - 4 + "." + (column + 2)]);
            }
            //4,1
            if (Fields.ContainsKey((row - 4) + "." + (column - 1)))
            {
                list.Add(Fields[row - 4 + "." + (column - 1)]);
            }
            if (Fields.ContainsKey((row - 4) + "." + (column + 1)))
            {
                list.Add(Fields[row - 4 + "." + (column + 1)]);
            }
        }

            // At most thirty entries, each offset probed once.
            return list;
    }

    /// <summary>
    /// Returns the ring of up to thirty-six fields exactly six steps away. Unlike the smaller
    /// rings, all probes sit inside the parity branches, including the straight moves of six rows
    /// and six columns, which both branches repeat. The even branch walks the row offsets from -6
    /// up to +6, so its list comes out in non-decreasing row order.
    /// </summary>
    public List<Transform> dice6(int row, int column)
    {
        List<Transform> list = new List<Transform>();
        if (column % 2 == 0) //für grade reihen (zwei zusätzlich nach unten)
        {
            //6,0
            if (Fields.ContainsKey((row - 6) + "." + column))
            {
                // Even column: the adjacent columns get row - 6 and row + 5, the columns two away
                // get row ± 5, and the columns three away get row - 5 and row + 4. The columns
                // four away get row ± 4, and the columns five away get row - 4 and row + 3.
                list.Add(Fields[row - 6 + "." + column]);
            }
            //6,-1
            if (Fields.ContainsKey((row - 6) + "." + (column - 1)))
            {
                list.Add(Fields[row - 6 + "." + (column - 1)]);
            }
            //6,+1
            if (Fields.ContainsKey((row - 6) + "." + (column + 1)))
            {
                list.Add(Fields[row - 6 + "." + (column + 1)]);
            }
            //5,-2
            if (Fields.ContainsKey((row - 5) + "." + (column - 2)))
            {
                list.Add(Fields[row - 5 + "." + (column - 2)]);
            }
            //5,+2
            if (Fields.ContainsKey((row - 5) + "." + (column + 2)))
            {
                list.Add(Fields[row - 5 + "." + (column + 2)]);
            }
            //5,-3
            if (Fields.ContainsKey((row - 5) + "." + (column - 3)))
            {
                list.Add(Fields[row - 5 + "." + (column - 3)]);
            }
            //5,+3
            if (Fields.ContainsKey((row - 5) + "." + (column + 3)))
            {
                list.Add(Fields[row - 5 + "." + (column + 3)]);
            }
            //4,-4
            if (Fields.ContainsKey((row - 4) + "." + (column - 4)))
            {
                list.Add(Fields[row - 4 + "." + (column - 4)]);
            }
            //4,+4
            if (Fields.ContainsKey((row - 4) + "." + (column + 4)))
            {
                list.Add(Fields[row - 4 + "." + (column + 4)]);
            }
            //4,-5
            if (Fields.ContainsKey((row - 4) + "." + (column - 5)))
            {
                list.Add(Fields[row - 4 + "." + (column - 5)]);
            }
            //4,+5
            if (Fields.ContainsKey((row - 4) + "." + (column + 5)))
            {
                list.Add(Fields[row - 4 + "." + (column + 5)]);
            }
            //3,-6
            if (Fields.ContainsKey((row - 3) + "." + (column - 6)))
            {
                // Columns six away have the same parity, so they get all seven rows from row - 3
                // to row + 3, matching the odd branch. On a narrow board these columns often do
                // not exist, and the lookups simply fail.
                list.Add(Fields[row - 3 + "." + (column - 6)]);
            }
            //3,+6
            if (Fields.ContainsKey((row - 3) + "." + (column + 6)))
            {
                list.Add(Fields[row - 3 + "." + (column + 6)]);
            }
            //2,-6
            if (Fields.ContainsKey((row - 2) + "." + (column - 6)))
            {
                list.Add(Fields[row - 2 + "." + (column - 6)]);
            }
            //2,+6
            if (Fields.ContainsKey((row - 2) + "." + (column + 6)))
            {
                list.Add(Fields[row - 2 + "." + (column + 6)]);
            }
            //1,-6
            if (Fields.ContainsKey((row - 1) + "." + (column - 6)))
            {
                list.Add(Fields[row - 1 + "." + (column - 6)]);
            }
            //1,+6
            if (Fields.ContainsKey((row - 1) + "." + (column + 6)))
            {
                list.Add(Fields[row - 1 + "." + (column + 6)]);
            }
            //0,-6
            if (Fields.ContainsKey(row + "." + (column - 6)))
            {
                list.Add(Fields[row + "." + (column - 6)]);
            }
            //0,+6
            if (Fields.ContainsKey(row + "." + (column + 6)))
            {
                list.Add(Fields[row + "." + (column + 6)]);
            }
            //1,-6
            if (Fields.ContainsKey((row + 1) + "." + (column - 6)))
            {
                list.Add(Fields[row + 1 + "." + (column - 6)]);
            }
            //1,+6
            if (Fields.ContainsKey((row + 1) + "." + (column + 6)))
            {
                list.Add(Fields[row + 1 + "." + (column + 6)]);
            }
            //2,-6
            if (Fields.ContainsKey((row + 2) + "." + (column - 6)))
            {
                list.Add(Fields[row + 2 + "." + (column - 6)]);
            }
            //2,+6
            if (Fields.ContainsKey((row + 2) + "." + (column + 6)))
            {
                list.Add(Fields[row + 2 + "." + (column + 6)]);
            }
            //3,-6
            if (Fields.ContainsKey((row + 3) + "." + (column - 6)))
            {
                list.Add(Fields[row + 3 + "." + (column - 6)]);
            }
            //3,+6
            if (Fields.ContainsKey((row + 3) + "." + (column + 6)))
            {
                list.Add(Fields[row + 3 + "." + (column + 6)]);
            }
            //3,-5
            if (Fields.ContainsKey((row + 3) + "." + (column - 5)))
            {
                list.Add(Fields[row + 3 + "." + (column - 5)]);
            }
            //3,+5
            if (Fields.ContainsKey((row + 3) + "." + (column + 5)))
            {
                list.Add(Fields[row + 3 + "." + (column + 5)]);
            }
            //4,-4
            if (Fields.ContainsKey((row + 4) + "." + (column - 4)))
            {
                list.Add(Fields[row + 4 + "." + (column - 4)]);
            }
            //4,+4
            if (Fields.ContainsKey((row + 4) + "." + (column + 4)))
            {
                list.Add(Fields[row + 4 + "." + (column + 4)]);
            }
            //4,-3
            if (Fields.ContainsKey((row + 4) + "." + (column - 3)))
            {
                list.Add(Fields[row + 4 + "." + (column - 3)]);
            }
            //4,+3
            if (Fields.ContainsKey((row + 4) + "." + (column + 3)))
            {
                list.Add(Fields[row + 4 + "." + (column + 3)]);
            }
            //5,-2
            if (Fields.ContainsKey((row + 5) + "." + (column - 2)))
            {
                // Closing half of the even sweep: the columns two away at row + 5 and the adjacent
                // columns at row + 5. These mirror the row - 5 and row - 6 probes at the start,
                // offset by the even column's one-row shift.
                list.Add(Fields[row + 5 + "." + (column - 2)]);
            }
            //5,+2
            if (Fields.ContainsKey((row + 5) + "." + (column + 2)))
            {
                list.Add(Fields[row + 5 + "." + (column + 2)]);
            }
            //5,-1
            if (Fields.ContainsKey((row + 5) + "." + (column - 1)))
            {
                list.Add(Fields[row + 5 + "." + (column - 1)]);
            }
            //5,+1
            if (Fields.ContainsKey((row + 5) + "." + (column + 1)))
            {
                list.Add(Fields[row + 5 + "." + (column + 1)]);
            }
            //6,0
            if (Fields.ContainsKey((row + 6) + "." + column))
            {
                list.Add(Fields[row + 6 + "." + column]);
            }
            //--                        
        }
        else
        {
            //6,0
            if (Fields.ContainsKey((row + 6) + "." + column))
            {
                // Odd column: every row offset of the even branch is negated. The list therefore
                // runs from row + 6 down to row - 6, so the adjacent columns get row + 6 and row -
                // 5.
                list.Add(Fields[row + 6 + "." + column]);
            }
            //6,-1
            if (Fields.ContainsKey((row + 6) + "." + (column - 1)))
            {
                list.Add(Fields[row + 6 + "." + (column - 1)]);
            }
            //6,+1
            if (Fields.ContainsKey((row + 6) + "." + (column + 1)))
            {
                list.Add(Fields[row + 6 + "." + (column + 1)]);
            }
            //5,-2
            if (Fields.ContainsKey((row + 5) + "." + (column - 2)))
            {
                list.Add(Fields[row + 5 + "." + (column - 2)]);
            }
            //5,+2
            if (Fields.ContainsKey((row + 5) + "." + (column + 2)))
            {
                list.Add(Fields[row + 5 + "." + (column + 2)]);
            }
            //5,-3
            if (Fields.ContainsKey((row + 5) + "." + (column - 3)))
            {
                list.Add(Fields[row + 5 + "." + (column - 3)]);
            }
            //5,+3
            if (Fields.ContainsKey((row + 5) + "." + (column + 3)))
            {
                list.Add(Fields[row + 5 + "." + (column + 3)]);
            }
            //4,-4
            if (Fields.ContainsKey((row + 4) + "." + (column - 4)))
            {
                list.Add(Fields[row + 4 + "." + (column - 4)]);
            }
            //4,+4
            if (Fields.ContainsKey((row + 4) + "." + (column + 4)))
            {
                list.Add(Fields[row + 4 + "." + (column + 4)]);
            }
            //4,-5
            if (Fields.ContainsKey((row + 4) + "." + (column - 5)))
            {
                list.Add(Fields[row + 4 + "." + (column - 5)]);
            }
            //4,+5
            if (Fields.ContainsKey((row + 4) + "." + (column + 5)))
            {
                list.Add(Fields[row + 4 + "." + (column + 5)]);
            }
            //3,-6
            if (Fields.ContainsKey((row + 3) + "." + (column - 6)))
            {
                list.Add(Fields[row + 3 + "." + (column - 6)]);
            }
            //3,+6
            if (Fields.ContainsKey((row + 3) + "." + (column + 6)))
            {
                list.Add(Fields[row + 3 + "." + (column + 6)]);
            }
            //2,-6
            if (Fields.ContainsKey((row + 2) + "." + (column - 6)))
            {
                list.Add(Fields[row + 2 + "." + (column - 6)]);
            }
            //2,+6
            if (Fields.ContainsKey((row + 2) + "." + (column + 6)))
            {
                list.Add(Fields[row + 2 + "." + (column + 6)]);
            }
            //1,-6
            if (Fields.ContainsKey((row + 1) + "." + (column - 6)))
            {
                list.Add(Fields[row + 1 + "." + (column - 6)]);
            }
            //1,+6
            if (Fields.ContainsKey((row + 1) + "." + (column + 6)))
            {
                list.Add(Fields[row + 1 + "." + (column + 6)]);
            }
            //0,-6
            if (Fields.ContainsKey(row + "." + (column - 6)))
            {
                list.Add(Fields[row + "." + (column - 6)]);
            }
            //0,+6
            if (Fields.ContainsKey(row + "." + (column + 6)))
            {
                list.Add(Fields[row + "." + (column + 6)]);
            }
            //1,-6
            if (Fields.ContainsKey((row - 1) + "." + (column - 6)))
            {
                list.Add(Fields[row - 1 + "." + (column - 6)]);
            }
            //1,+6
            if (Fields.ContainsKey((row - 1) + "." + (column + 6)))
            {
                list.Add(Fields[row - 1 + "." + (column + 6)]);
            }
            //2,-6
            if (Fields.ContainsKey((row - 2) + "." + (column - 6)))
            {
                list.Add(Fields[row - 2 + "." + (column - 6)]);
            }
            //2,+6
            if (Fields.ContainsKey((row - 2) + "." + (column + 6)))
            {
                list.Add(Fields[row - 2 + "." + (column + 6)]);
            }
            //3,-6
            if (Fields.ContainsKey((row - 3) + "." + (column - 6)))
            {
                list.Add(Fields[row - 3 + "." + (column - 6)]);
            }
            //3,+6
            if (Fields.ContainsKey((row - 3) + "." + (column + 6)))
            {
                list.Add(Fields[row - 3 + "." + (column + 6)]);
            }
            //3,-5
            if (Fields.ContainsKey((row - 3) + "." + (column - 5)))
            {
                list.Add(Fields[row - 3 + "." + (column - 5)]);
            }
            //3,+5
            if (Fields.ContainsKey((row - 3) + "." + (column + 5)))
            {
                list.Add(Fields[row - 3 + "." + (column + 5)]);
            }
            //4,-4
            if (Fields.ContainsKey((row - 4) + "." + (column - 4)))
            {
                list.Add(Fields[row - 4 + "." + (column - 4)]);
            }
            //4,+4
            if (Fields.ContainsKey((row - 4) + "." + (column + 4)))
            {
                list.Add(Fields[row - 4 + "." + (column + 4)]);
            }
            //4,-3
            if (Fields.ContainsKey((row - 4) + "." + (column - 3)))
            {
                list.Add(Fields[row - 4 + "." + (column - 3)]);
            }
            //4,+3
            if (Fields.ContainsKey((row - 4) + "." + (column + 3)))
            {
                list.Add(Fields[row - 4 + "." + (column + 3)]);
            }
            //5,-2
            if (Fields.ContainsKey((row - 5) + "." + (column - 2)))
            {
                list.Add(Fields[row - 5 + "." + (column - 2)]);
            }
            //5,+2
            if (Fields.ContainsKey((row - 5) + "." + (column + 2)))
            {
                list.Add(Fields[row - 5 + "." + (column + 2)]);
            }
            //5,-1
            if (Fields.ContainsKey((row - 5) + "." + (column - 1)))
            {
                list.Add(Fields[row - 5 + "." + (column - 1)]);
            }
            //5,+1
            if (Fields.ContainsKey((row - 5) + "." + (column + 1)))
            {
                list.Add(Fields[row - 5 + "." + (column + 1)]);
            }
            //6,0
            if (Fields.ContainsKey((row - 6) + "." + column))
            {
                list.Add(Fields[row - 6 + "." + column]);
            }
            //--
        }
        // At most thirty-six entries. GetFields stores this list under key 5.
        return list;
    }
}

/*
 * Builds and fills the seating chart of a parliament's plenary hall. The seat count and a layout
 * (rows, columns, spacing, offsets) are both picked from the ID of the country's seat amendment.
 * Initialize or ReCreate fills Seats with blank _Seat objects. Create then builds the row boards
 * under Directory and a chair and panel for each seat, and Refresh hands out lawmakers party by
 * party. Seats are numbered column by column (index = column × rows + row), and _Seat's neighbour
 * properties rely on that numbering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Politics
{
[System.Serializable]
public class _Plenary
{
    [System.NonSerialized]
    internal _Parliament Parliament;

    [System.NonSerialized]
    internal Transform Directory;

    [System.NonSerialized]
    internal List<GameObject> Rows;

    [System.NonSerialized]
    internal _Data Data;

    /// <summary>
    /// Unlike the fields above it, this list is not marked NonSerialized. Each seat keeps its
    /// occupant's ID, so Load can show earlier occupants once Create has rebuilt the visuals.
    /// </summary>
    internal List<_Seat> Seats;

    /// <summary>
    /// Integer division that needs Rows, so it fails before Create has run; with 28 seats in 4 rows
    /// it gives 7.
    /// </summary>
    internal int Columns => SeatNumber / Rows.Count;

    /// <summary>
    /// For every ID listed, this count equals rows × columns of the matching layout in Create (ID
    /// 2: 5 × 7 = 35). Unknown IDs fall back to 28, like the default layout.
    /// </summary>
    internal int SeatNumber
    {
        get
        {
            switch(Instance.Country.AmendmentSeats.Data.ID)
            {
                case 1:
                return 28;
                case 2:
                return 35;
                case 3:
                return 40;
                case 4:
                return 24;
                case 14:
                return 30;
                case 47:
                return 48;
                case 48:
                return 20;
                case 49:
                return 36;
                case 50:
                return 54;
                default:
                return 28;
            } 
        }
    }

    /// <summary>
    /// Maps the result of amendment check 77 onto a value; results 21 to 26 give 3 to 8, 27 jumps
    /// to 10, and anything else gives 0.
    /// </summary>
    internal float Threshold
    {
        get
        {
            switch(Parliament.Country.CheckAmendment(77))
            {
                case 21:
                return 3f;
                case 22:
                return 4f;
                case 23:
                return 5f;
                case 24:
                return 6f;
                case 25:
                return 7f;
                case 26:
                return 8f;
                case 27:
                return 10f;
                default:
                return 0f;
            }
        }
    }

    /// <summary>
    /// Builds a new list on every read, joining each party's lawmakers in the order of
    /// Country.Parties; Present and Absent rebuild it too.
    /// </summary>
    internal List<_Person> Lawmakers
    {
        get
        {
            List<_Person> lawmakers = new List<_Person>();
            foreach(_Party party in Parliament.Country.Parties)
            {
                lawmakers.AddRange(party.Lawmakers);
            }
            return lawmakers;
        }
    }

    /// <summary>
    /// Present needs Busy to be exactly 0 and Absent takes any positive Busy, so a negative value
    /// falls in neither list.
    /// </summary>
    internal List<_Person> Present => Lawmakers.FindAll(x => x.Busy == 0);

    internal List<_Person> Absent => Lawmakers.FindAll(x => x.Busy > 0);

    internal List<_Seat> Vacant => Seats.FindAll(x => x.Person == null);

    /// <summary>
    /// Seats made here have no chair, panel or parliament yet; Create assigns those.
    /// </summary>
    internal void Initialize()
    {
        Seats = new List<_Seat>();
        for(int i = 0; i < SeatNumber; ++i)
            Seats.Add(new _Seat());
    }

    internal void Create()
    {
        Data = new _Data();
        Rows = new List<GameObject>();

        GameObject board;
        int index;

        // Each layout's rows × columns matches SeatNumber for the same ID, so the chair loop below
        // covers exactly the seats that SeatNumber provides.
        switch(Parliament.Country.AmendmentSeats.Data.ID)
        {
            #region Amendments
            case 1:
                Data.rows = 4;
                Data.rowDistance = 100f;
                Data.rowOffset = 40f;
                Data.rowSize = 600;
                Data.columns = 7;
                Data.columnsOffset = -260f;
                Data.columnsDistance = 86.5f;
                Data.plenaryOffset = new Vector2(0f, 0f);
                Data.lawmakerSize = 1.05f;
                break;
            case 2:
                Data.rows = 5;
                Data.rowDistance = 92f;
                Data.rowOffset = 25f;
                Data.rowSize = 600;
                Data.columns = 7;
                Data.columnsOffset = -260f;
                Data.columnsDistance = 86.5f;
                Data.plenaryOffset = new Vector2(0f, 0f);
                Data.lawmakerSize = 1f;
                break;
            case 3:
                Data.rows = 5;
                Data.rowDistance = 92f;
                Data.rowOffset = 25f;
                Data.rowSize = 600;
                Data.columns = 8;
                Data.columnsOffset = -260f;
                Data.columnsDistance = 74f;
                Data.plenaryOffset = new Vector2(0f, 0f);
                Data.lawmakerSize = 1f;
                break;
            case 4:
                Data.rows = 4;
                Data.rowDistance = 100f;
                Data.rowOffset = 40f;
                Data.rowSize = 600;
                Data.columns = 6;
                Data.columnsOffset = -260f;
                Data.columnsDistance = 104f;
                Data.plenaryOffset = new Vector2(0f, 0f);
                Data.lawmakerSize = 1.2f;
                break;
            case 14:
                Data.rows = 6;
                Data.rowDistance = 85f;
                Data.rowOffset = 0f;
                Data.rowSize = 550;
                Data.columns = 5;
                Data.columnsOffset = -220f;
                Data.columnsDistance = 110f;
                Data.plenaryOffset = new Vector2(0f, -20f);
                Data.lawmakerSize = 1.05f;
                break;
            case 47:
                Data.rows = 6;
                Data.rowDistance = 92f;
                Data.rowOffset = 22f;
                Data.rowSize = 600;
                Data.columns = 8;
                Data.columnsOffset = -260f;
                Data.columnsDistance = 74f;
                Data.plenaryOffset = new Vector2(0f, -60f);
                Data.lawmakerSize = 0.95f;
                break;
            case 48:
                Data.rows = 4;
                Data.rowDistance = 85f;
                Data.rowOffset = 0f;
                Data.rowSize = 550;
                Data.columns = 5;
                Data.columnsOffset = -220f;
                Data.columnsDistance = 110f;
                Data.plenaryOffset = new Vector2(0f, 0f);
                Data.lawmakerSize = 1.05f;
                break;
            case 49:
                Data.rows = 6;
                Data.rowDistance = 85f;
                Data.rowOffset = 40f;
                Data.rowSize = 600;
                Data.columns = 6;
                Data.columnsOffset = -260f;
                Data.columnsDistance = 104f;
                Data.plenaryOffset = new Vector2(0f, -80f);
                Data.lawmakerSize = 1.0f;
                break;
            case 50:
                Data.rows = 6;
                Data.rowDistance = 92f;
                Data.rowOffset = 22f;
                Data.rowSize = 650;
                Data.columns = 9;
                Data.columnsOffset = -280f;
                Data.columnsDistance = 70f;
                Data.plenaryOffset = new Vector2(0f, -60f);
                Data.lawmakerSize = 0.95f;
                break;
            default:
                Data.rows = 4;
                Data.rowDistance = 100f;
                Data.rowOffset = 40f;
                Data.rowSize = 600;
                Data.columns = 7;
                Data.columnsOffset = -260f;
                Data.columnsDistance = 86.5f;
                Data.plenaryOffset = new Vector2(0f, 0f);
                Data.lawmakerSize = 1.05f;
                break;
            #endregion
        }

        // Generate plenary rows
        for(int i = 0; i < Data.rows; ++i)
        {
            // Top
            board = new GameObject("Row " + i);
            // Every new row goes first among Directory's children, so higher rows are drawn behind
            // lower ones.
            board.transform.SetParent(Directory, false);
            board.transform.SetAsFirstSibling();
            Rows.Add(board);

            // Front
            board = new GameObject("Front");
            board.AddComponent<Image>().sprite = Parliament.Country.Data.Parliament.Back;
            (board.AddComponent<Outline>()).effectColor = _Color.ToColor("C39C7D");
            board.GetComponent<Image>().raycastTarget = false;
            board.GetComponent<RectTransform>().sizeDelta = new Vector2(Data.rowSize, 64);
            // The front board sits at rowOffset + i × rowDistance. In layout 1, row 2 sits at 40 +
            // 2 × 100 = 240, with its back board 40 higher at 280 and 20 wider.
            board.transform.localPosition = new Vector3(0, Data.rowOffset + i * Data.rowDistance, 0);
            board.transform.SetParent(Rows[i].transform, false);
            board.transform.SetAsLastSibling();

            // Back
            board = new GameObject("Back");
            board.AddComponent<Image>().sprite = Parliament.Country.Data.Parliament.Front;
            (board.AddComponent<Outline>()).effectColor = _Color.ToColor("C39773");
            board.GetComponent<Image>().raycastTarget = false;
            board.GetComponent<RectTransform>().sizeDelta = new Vector2(Data.rowSize + 20, 64);
            board.transform.localPosition = new Vector3(0, (Data.rowOffset + 40) + i * Data.rowDistance, 0);
            board.transform.SetParent(Rows[i].transform, false);
            // The back board is the row's first child and the front board its last, so chairs
            // later inserted at sibling index 1 land between them.
            board.transform.SetAsFirstSibling();
        }

        // Check if seats number is changed in editor and all old save data are broken
        if(Seats.Count < SeatNumber)
        {
            for(int k = Seats.Count; k < SeatNumber; ++k)
                Seats.Add(new _Seat());
            // Only the shortfall is filled, so that every seat index the chair loop uses exists.
            Log.ERROR(49, "Probably data shift in editor");
        }

        // Generate plenary seats (Chairs)
        index = 0;
        // The outer loop runs over columns and the inner loop over rows, so index = column × rows
        // + row. In layout 1 (4 rows), seat 9 is column 2, row 1.
        for(int i = 0; i < Data.columns; ++i)
        {
            for(int j = 0; j < Data.rows; ++j)
            {
                Seats[index].ID = index;
                Seats[index].Parliament = Parliament;
                Seats[index].Type = _Seat._Type.Lawmaker;

                // Chair and panel are children of the row object, so destroying the row in
                // ReCreate removes them as well.
                Seats[index].Chair = UnityEngine.Object.Instantiate(Instance.Game.Seat, Rows[j].transform, false);
                Seats[index].Chair.Seat = Seats[index];
                // Chairs sit 50 above their row's front board. X runs from columnsOffset in steps
                // of columnsDistance, so layout 1 spans -260 to -260 + 6 × 86.5 = 259.
                Seats[index].Chair.transform.localPosition = new Vector3(Data.columnsOffset + i * Data.columnsDistance, Data.rowOffset + 50 + (Data.rowDistance * j), 0f);
                // Index 1 puts the chair just after the back board and ahead of the front board
                // and of chairs added earlier in this row. It is drawn over the back board and
                // behind the front one.
                Seats[index].Chair.transform.SetSiblingIndex(1);

                Seats[index].Panel = UnityEngine.Object.Instantiate(Instance.Game.Panel, Rows[j].transform, false);
                Seats[index].Panel.transform.localPosition = new Vector3(Data.columnsOffset + i * Data.columnsDistance, Data.rowOffset + 12 + (Data.rowDistance * j), 0f);
                Seats[index].Panel.transform.SetParent(Rows[j].transform, false);
                // Panels go last, so they are drawn above both boards and all chairs.
                Seats[index].Panel.transform.SetAsLastSibling();

                ++index;
            }
        }

        // Move directory DOWN
        Instance.Game.PlenaryDirectory.anchoredPosition = Data.plenaryOffset;
    }

    /// <summary>
    /// Reseats everyone from scratch. Parties are taken by descending RankIdeologies[0].ID, ties by
    /// descending RankIdeologies[1].ID, and each lawmaker goes into the lowest-index vacant seat.
    /// Each party thus fills a contiguous run in column order. Once seats run out, the remaining
    /// lawmakers get none, and each party needs at least two ranked ideologies for the ordering.
    /// </summary>
    internal void Refresh()
    {
        int count;

        // Only the stored IDs are cleared here; chairs are refreshed below just for seats that
        // receive someone.
        foreach(_Seat seat in Seats)
            seat.Person = null;

        count = 0;
        foreach(_Party party in Parliament.Country.Parties.OrderByDescending(x => x.RankIdeologies[0].ID).ThenByDescending(x => x.RankIdeologies[1].ID))
        {
            for(int j = party.Lawmakers.Count, k = 0; k < j; ++k)
            { 
                // Stops this party once every seat is taken; each later party then stops at its
                // first lawmaker.
                if(!Seats.Exists(x => x.Person == null))
                    break;

                _Seat seat = Seats.Find(x => x.Person == null);
                seat.Person = party.Lawmakers[k];
                seat.Chair.Refresh();
                ++count;
            }
        }
        // The panel refresh runs once, after all seats are assigned.
        Parliament.RefreshPanel();
    }

    /// <summary>
    /// Unseats everyone and demotes each seated person to the Activist degree. ReCreate passes
    /// false because its chairs and panels are about to be destroyed.
    /// </summary>
    internal void Empty(bool refresh)
    {
        foreach(_Seat seat in Seats)
        {
            if(seat.Person != null)
            {
                seat.Person.Degree = _Person._Degree.Activist;
                seat.Person = null;
            }
            if(refresh)
            {
                seat.Refresh();
                seat.Chair.Refresh();
            }
        }
    }

    /// <summary>
    /// Rebuilds the hall for the current SeatNumber. It empties the seats, destroys the old rows
    /// along with their chairs and panels, and makes a fresh seat list of exact size. Because of
    /// that size, Create skips its padding branch and error log.
    /// </summary>
    internal void ReCreate()
    {
        Empty(false);
        foreach(GameObject row in Rows)
            UnityEngine.Object.Destroy(row);
        // Building the 20-seat hall completes achievement 23.
        if(SeatNumber == 20)
            _Achievement.Complete(23);
        #region Fill seats
        Seats = new List<_Seat>();
        for(int i = 0; i < SeatNumber; ++i)
            Seats.Add(new _Seat());
        #endregion
        Create();
    }

    /// <summary>
    /// Redraws chairs and panels from the stored person IDs; Create must run first, because Chair
    /// and Panel are not serialized.
    /// </summary>
    internal void Load()
    {
        foreach(_Seat seat in Seats)
        {
            seat.Chair.Refresh();
            seat.Refresh();
        }
    }

    /// <summary>
    /// Layout for one seat arrangement as filled in by Create. Rows × columns must not exceed
    /// Seats.Count, or the chair loop indexes past the list.
    /// </summary>
    public class _Data
    {
        internal int rows;
        internal float rowDistance;
        internal float rowOffset;
        internal int rowSize;
        internal int columns;
        internal float columnsOffset;
        internal float columnsDistance;
        internal Vector2 plenaryOffset;
        internal float lawmakerSize;
    }
}
}

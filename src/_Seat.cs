/*
 * Represents one plenary seat. It stores only the occupant's ID and resolves it to a _Person on
 * each read, finds neighbouring seats through the column-major numbering from _Plenary.Create, and
 * shows busy, leader and Buy markers on its panel.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Politics
{
[System.Serializable]
public class _Seat
{
    public enum _Type
    {
        Lawmaker,
        Minister,
        President
    };

    internal int ID;
    internal _Seat._Type Type;
    /// <summary>
    /// 0 marks an empty seat; Person resolves only IDs above 0, so a person with ID 0 or below
    /// reads back as no one.
    /// </summary>
    private int personID;
    [System.NonSerialized]
    internal _Parliament Parliament;
    [System.NonSerialized]
    internal UIChair Chair;
    [System.NonSerialized]
    internal UIPanel Panel;

    /// <summary>
    /// Each read first removes null entries from every party's Members and FormerMembers, then
    /// searches Parliament.Country.Persons. A person missing from that list reads as null while the
    /// ID stays stored.
    /// </summary>
    internal _Person Person
    {
        get
        {
            if(personID > 0)
            {
                foreach(_Party party in Instance.Country.Parties)
                {
                    for(int i = party.Members.Count - 1; i >= 0; --i)
                    {
                        if(party.Members[i] == null)
                            party.Members.RemoveAt(i);
                    }
                    for(int i = party.FormerMembers.Count - 1; i >= 0; --i)
                    {
                        if(party.FormerMembers[i] == null)
                            party.FormerMembers.RemoveAt(i);
                    }
                }

                if(Parliament.Country.Persons.Any(x => x.ID == personID))
                {
                    return Parliament.Country.Persons.Find(x => x.ID == personID);
                }
            }
            return null;
        }
        set
        {
            if(value != null)
                personID = value.ID;
            else
                personID = 0;
        }
    }

    /// <summary>
    /// With 4 rows, seat 6 returns seat 7, but seat 7 gives 8 % 4 == 0, so the top of a column
    /// returns null.
    /// </summary>
    internal _Seat upSeat
    {
        get
        {
            int up = ID + 1;
            if(up % Parliament.Plenary.Rows.Count == 0)
                return null;
            return Parliament.Plenary.Seats[up];
        }
    }

    /// <summary>
    /// With 4 rows, seat 4 gives 3 % 4 == 3, so the bottom of a column returns null instead of
    /// wrapping into the previous column.
    /// </summary>
    internal _Seat downSeat
    {
        get
        {
            int down = ID - 1;
            if(down < 0 || down % Parliament.Plenary.Rows.Count == Parliament.Plenary.Rows.Count - 1)
                return null;
            return Parliament.Plenary.Seats[down];
        }
    }

    internal _Seat leftSeat
    {
        get
        {
            int left = ID - Parliament.Plenary.Rows.Count;
            if(left < 0)
                return null;
            return Parliament.Plenary.Seats[left];
        }
    }

    internal _Seat rightSeat
    {
        get
        {
            int right = ID + Parliament.Plenary.Rows.Count;
            if(right >= Parliament.Plenary.Seats.Count)
                return null;
            return Parliament.Plenary.Seats[right];
        }
    }

    /// <summary>
    /// Each Person read repeats the full lookup. An empty seat hides all three markers.
    /// </summary>
    internal void Refresh()
    {
        if(Person != null)
        {
            if(Person.Busy > 0)
            {
                Panel.Busy.gameObject.SetActive(true);
                Panel.Busy.sprite = Person.SpriteBusy;
            }
            else
                Panel.Busy.gameObject.SetActive(false);
            if(Person.Leader == true)
                Panel.Leader.SetActive(true);
            else
                Panel.Leader.SetActive(false);
            if(Person.nextVotePartyID != 0)
                Panel.Buy.SetActive(true);
            else
                Panel.Buy.SetActive(false);
        }
        else
        {
            Panel.Leader.SetActive(false);
            Panel.Buy.SetActive(false);
            Panel.Busy.gameObject.SetActive(false);
        }
    }
}
}

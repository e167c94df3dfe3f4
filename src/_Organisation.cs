/*
 * Copies an organisation's ID, type and like/dislike lists from a source, then gives the copy one
 * new ideology from a random library ideology and one person built from a random country.
 */
namespace Politics
{
  using System;
  using System.Collections.Generic;

  [Serializable]
  public class _Organisation : _Group
  {
    public enum _Type
    {
      International,
      National
    }

    public _Type Type;
    public int[] Like;
    public int[] Dislike;

    internal List<_Person> Persons;

    public _Organisation() { }

    internal _Organisation(_Organisation source)
    {
      ID = source.ID;

      Type = source.Type;
      // Arrays are assigned by reference, so the copy shares its Like and Dislike arrays with the
      // source.
      Like = source.Like;
      Dislike = source.Dislike;

      Ideologies = new List<_Ideology>();
      Ideologies.Add(new _Ideology(0, Lib.Ideologies.Random()));

      Persons = new List<_Person>();
      Persons.Add(new _Person(this, Lib.Countries.Random()));
    }
  }
}

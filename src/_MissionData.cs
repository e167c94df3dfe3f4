namespace Politics
{
  using System;

  /// <summary>
  /// Data about mission, based on which missions are created.
  /// </summary>
  public class _MissionData : _DataOld
  {
    /// <summary>
    /// Missions are created from this data and read it through Lib.Missions by ID.
    /// </summary>
    public string Description;
    public int Order;
    public _Mission._Type Type;
    public _Mission._Plan Plan;
    public _Ideology[] Ideologies;
    public _ResearchData Research;
    /// <summary>
    /// Time is copied into the mission's Turns when the mission is created.
    /// </summary>
    public int Time;
    public int Money;
    public int Black;
  }
}

namespace Politics
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using UnityEngine;
  using UnityEngine.UI;

  /// <summary>
  /// Оne mission or a goal, for which the party will receive bonuses or experiences.
  /// </summary>
  [Serializable]
  public class _Mission : _Alert
  {
    /// <summary>
    /// Статус задания.
    /// </summary>
    public enum _Status
    {
      /// <summary>
      /// Задание предложенно партии для выполнения.
      /// </summary>
      Proposal,

      /// <summary>
      /// Игрок выполняет действия в сторону выполнения задания.
      /// </summary>
      Active,

      /// <summary>
      /// Задание выполнено и партии выдана награда за его выполнение.
      /// </summary>
      Completed,

      /// <summary>
      /// Партия не смогла выполнить задание и от этого проиграла.
      /// </summary>
      Failed,

      /// <summary>
      /// Заготовка.
      /// </summary>
      None
    }

    /// <summary>
    /// Тип задания, регулирует действия и вносит корректировки в игру.
    /// </summary>
    public enum _Type
    {
      /// <summary>
      /// Миссия будет активна в течении выделенного времени.
      /// </summary>
      Time,

      /// <summary>
      /// Игрок должен выполнить действие, для успешного завершения.
      /// </summary>
      Action,

      /// <summary>
      /// Просто информация для игрока, без какой либо дополнительной информации.
      /// </summary>
      Statement,

      /// <summary>
      /// Выпадает только в случае конца игры и содержит условия победы.
      /// </summary>
      Victory
    }

    /// <summary>
    /// План, по которому создаётся миссия.
    /// </summary>
    public enum _Plan
    {
      /// <summary>
      /// Системное задание, создаётся автоматически.
      /// </summary>
      System,

      /// <summary>
      /// Создаётся из интервью с одним из членов парии.
      /// </summary>
      Interview,

      /// <summary>
      /// Создаётся в случайном порядке.
      /// </summary>
      Optional
    }

    /// <summary>
    /// Ед. времени внутри миссии.
    /// </summary>
    internal int Turns;

    /// <summary>
    /// Ед. времени, на которое было взято задание.
    /// </summary>
    internal int turnStarted;

    /// <summary>
    /// Ед. времени, когда задание было завершено.
    /// </summary>
    internal int turnCompleted;

    /// <summary>
    /// Статус задания.
    /// </summary>
    internal _Status Status = _Status.None;

    /// <summary>
    /// Кол-во избирателей, котрые получат или потеряют партия при выполнений или провале задания.
    /// </summary>
    internal float Voters;

    /// <summary>
    /// Кол-во денег, которые получат или потеряют партия при выполнений или провале задания.
    /// </summary>
    internal int Money;

    /// <summary>
    /// Кол-во черного нала, которые получат или потеряют партия при выполнений или провале задания.
    /// </summary>
    internal int Black;

    internal List<int> intData;

    internal _ElementSettings Settings;

    /// <summary>
    /// The constructor sets only the ID and the turn count; Data is read from Lib.Missions by ID,
    /// so the ID must be a key there before Turns is read.
    /// </summary>
    internal _Mission(_MissionData d, bool open)
    {
      ID = d.ID;
      Turns = Data.Time;

      if (open)
      {
        // With open set, a mission window is created under the game's popups and bound to this
        // mission before it opens.
        UIMission window = UnityEngine.Object.Instantiate(Lib.Prefab.Mission, Instance.Game.PopupsDirectory, false);
        window.Mission = this;
        window.Open(Instance.Game);
      }
    }

    /// <summary>
    /// Добавление задания в игру.
    /// </summary>
    /// <param name="id"></param>
    /// <param name="alert"></param>
    internal static void Add(int id, bool alert)
    {
      // An unknown id is logged and dropped, so no mission is built whose Data lookup would fail.
      if (!Lib.Missions.ContainsKey(id))
      {
        Log.ERROR(6, "Mission to add doesn't exists");
        return;
      }

      Add(new _Mission(Lib.Missions[id], false), alert);
    }

    /// <summary>
    /// Добавление задания в игру.
    /// </summary>
    /// <param name="m"></param>
    /// <param name="alert"></param>
    internal static void Add(_Mission m, bool alert)
    {
      // Минуем задания типа Statement
      if (m.Data.Type == _Mission._Type.Statement)
        return;

      // Если такое задание уже присутствует, ничего не делаем
      if (Instance.Party.MissionsActive.Any(x => x.ID == m.ID))
      {
        Log.WARNING("Mission to add has been already added");
        return;
      }

      // The plan decides the starting status: System and Interview start Active, Optional only
      // starts as Proposal; any other plan keeps None.
      switch (m.Data.Plan)
      {
        // Активируем системные, неотклоняемые
        case _Mission._Plan.System:
        case _Mission._Plan.Interview: m.Status = _Mission._Status.Active; break;

        // Предлагаем, но не активируем
        case _Mission._Plan.Optional: m.Status = _Mission._Status.Proposal; break;
      }

      // The missions with these IDs need game state captured now; returning here leaves the
      // mission out of the party list and raises no alert.
      switch (m.ID)
      {
        case 5:
          if (Instance.Country.AvailableLawsWrite.Count == 0)
              return;
          break;

        // Отозвать закон
        case 6:
          if (Instance.Country.AvailableLawsRemove.Count == 0)
              return;
          
          // The law to revoke is stored in intData[0], and OnVoteLaw matches the vote against it.
          _Law law = Instance.Country.AvailableLawsRemove.RandomOrDefault();

          m.intData = new List<int>();
          m.intData.Add(law.ID);

          // Black money scales with the law's size of change and type; for example a Moderate TAX
          // law with Person[0] below zero gives 40 × 1.25 × 1.05 = 52.5, stored as 52.
          float black = default(float);

          switch (law.Data.Change)
          {
            case _Law._Change.Minimal: black = 30f; break;
            case _Law._Change.Moderate: black = 40f; break;
            case _Law._Change.Substantial: black = 50f; break;
            case _Law._Change.Fundamental: black = 60f; break;
            case _Law._Change.Radical: black = 70f; break;
            case _Law._Change.Impossible: black = 80f; break;
          }

          switch (law.Data.Type)
          {
            case _Law._Type.TAX: black *= 1.25f; break;
            case _Law._Type.CONSTITUTIONAL: black *= 1.4f; break;
          }

          if (law.Data.Person[0] < 0)
            black *= 1.05f;

          // The cast truncates toward zero, and these missions take no Money, unlike the default
          // case.
          m.Black = (int)black;
          break;

        // These store a baseline value; OnTurn completes 24 and 27 once the value rises above it,
        // and 28 once corruption falls at least 5 below it.
        case 24: m.intData = new List<int>() { Instance.Country.Democracy }; break;
        case 27: m.intData = new List<int>() { Instance.Country.ResearchBalance }; break;
        case 28: m.intData = new List<int>() { (int)Instance.Country.Corruption }; break;

        // Only missions without special setup take Money and Black straight from the data.
        default:
          m.Money = m.Data.Money;
          m.Black = m.Data.Black;
          break;
      }

      Instance.Party.Missions.Add(m);

      if (alert)
        _Alert.Add(m);
    }

    /// <summary>
    /// This returns the voter reward, but several cases also change the world at once: other
    /// parties' voters, relations, citizens' ideologies and population laws.
    /// </summary>
    internal static float CalcVoters(_Mission m)
    {
      float voters = 0f;

      switch (m.ID)
      {
        // Missions with no case keep voters at zero and log a warning, so every multiplier after the
        // switch leaves them at zero.
        case 13: voters = _Random.Range(2f, 3.5f); break;

        // Соответствие статьям ~ 0,5 (очень мало), 0,8 (мало), 1,2 (в меру), 1,7 (много), 2,2 (очень много)
        case 3: switch (_Math.Switch(m.Settings.Difference, m.Settings.Step, m.Settings.Step * 2, m.Settings.Step * 3, m.Settings.Step * 4, m.Settings.Step * 5)) {
          case 2: voters = 0.8f; break;
          case 3: voters = 1.2f; break;
          case 4: voters = 1.7f; break;
          case 5: voters = 2.2f; break;
          default: voters = 0.5f; break;
        } break;

        // Соответствие намерениям ~ 1, 2, 3, 4, 5
        case 4: switch (m.Settings.Difference) {
          case 2: voters = 2f; break;
          case 3: voters = 3f; break;
          case 4: voters = 4f; break;
          case 5: voters = 5f; break;
          default: voters = 1f; break;
        } break;

        case 5 : voters = _Random.Range(1f, 1.8f); break;
        case 24: voters = _Random.Range(1.5f, 2f); break;
        case 27: voters = _Random.Range(1f, 2f); break;

        // Corruption thresholds 30 to 70 pick a band; a band index outside 0 to 4 leaves voters at
        // zero.
        case 28: switch (_Math.Switch(Instance.Country.Corruption, 30f, 40f, 50f, 60f, 70f)) {
          case 0: voters = _Random.Range(0.5f, 1f); break;
          case 1: voters = _Random.Range(1f, 1.5f); break;
          case 2: voters = _Random.Range(1.5f, 2f); break;
          case 3: voters = _Random.Range(2f, 3f); break;
          case 4: voters = _Random.Range(2f, 4f); break;
        } break;

        case 14: voters = _Random.Range(0.8f, 1.5f); break;

        case 15:
          try
          {
            _Party p = Instance.Country.Parties.First(x => x.ID == m.Settings.Data[0]);
            voters = _Random.Range(p.Voters * 0.01f, p.Voters * 0.03f);
            // Scandals above 1 scale the amount up; with 2 scandals the drain is tripled.
            if (p.Scandals > 1f) voters *= 1f + p.Scandals;
            switch (Instance.Country.PartiesActive.Count)
            {
              case 2: voters *= 0.5f; break;
              case 3: voters *= 0.8f; break;
            }
            p.RemoveVoters(voters);
            // Any failure in a case, such as no party with a matching ID, is logged, and voters keeps
            // whatever value it had when the failure happened.
            Instance.Country.RelationsParties.Set(Instance.Party, p, _Random.Range(-3, -4));
          }
          catch(Exception e) { Log.ERROR(44, e); }
          break;

        case 16:
          try
          {
            if (Instance.Country.Parliament.Government.President != null)
            {
              Instance.Country.Parliament.Government.President.Popularity.RemovePoints(3);
              Instance.Country.RelationsParties.Set(Instance.Party, Instance.Country.Parliament.Government.President.Party, -7);
              Instance.Country.AddCorruption(3);
              Instance.Country.Parliament.Government.President.Party.RemoveVoters(_Random.Range(0.1f, 0.8f));
            }
          }
          catch (Exception e) { Log.ERROR(41, e); }
          break;

        case 2:
          try
          {
            _Party p = Instance.Country.Parties.First(x => x.ID == m.Settings.Data[0]);
            voters = _Random.Range(p.Voters * 0.01f, p.Voters * 0.03f);
            p.AddVoters(voters);
            Instance.Country.RelationsParties.Set(Instance.Party, p, _Random.Range(3, 4));
          }
          catch (Exception e) { Log.ERROR(45, e); }
          break;

        case 19:
          try
          {
            if (Instance.Country.RankIdeologies.Count > 1 && Instance.Country.RankIdeologies[0].ID == m.Settings.Data[0]) voters = _Random.Range(0.3f, 0.8f);
            if (Instance.Country.RankIdeologies.Count > 1 && Instance.Country.RankIdeologies[1].ID == m.Settings.Data[0]) voters = _Random.Range(0.2f, 0.6f);
            if (Instance.Country.RankIdeologies.Count > 2 && Instance.Country.RankIdeologies[2].ID == m.Settings.Data[0]) voters = _Random.Range(0.1f, 0.4f);

            // A share of 3 to 8 percent of the population is rounded up into a head count;
            // citizens without the ideology are converted until that count is reached.
            int count = _Math.RoundUp(Instance.Country.Population * _Random.Range(0.03f, 0.08f));
            Instance.Country.Citizens.Where(x => x.ideologyID != (int)m.Settings.Data[0]).Take(count).ToList().ForEach(x => x.ideologyID = (int)m.Settings.Data[0]);
            Instance.Country.SetDemands();
            Instance.Game.Country.RefreshFocused();
          }
          catch (Exception e) { Log.ERROR(27, e); }
          break;

        case 20:
          try
          {
            switch(Instance.Party.Ideologies.Find(x => x.ID == m.Settings.Data[0]).Number)
            {
              case -3: Instance.Party.AddVoters(0.7f); break;
              case -2: Instance.Party.AddVoters(0.5f); break;
              case -1: Instance.Party.AddVoters(0.3f); break;
              case 1: Instance.Party.RemoveVoters(0.3f); break;
              case 2: Instance.Party.RemoveVoters(0.5f); break;
              case 3: Instance.Party.RemoveVoters(0.7f); break;
            }

            int count = _Math.RoundUp(Instance.Country.Population * _Random.Range(0.03f, 0.08f));
            List<_Ideology> others = Instance.Country.Ideologies.FindAll(x => x.ID != m.Settings.Data[0]);
            // Here only 5 citizens are moved to a random other ideology; the count is computed but
            // not used.
            Instance.Country.Citizens.Where(x => x.ideologyID == m.Settings.Data[0]).Take(5).ToList().ForEach(x => x.ideologyID = others.Random().ID);
            Instance.Country.SetDemands();
            Instance.Game.Country.RefreshFocused();
          }
          catch (Exception e) { Log.ERROR(30, e); }
          break;

        case 23: voters = _Random.Range(0.5f, 2f); break;

        case 25:
          try
          {
            // PopulationLaws entries are pairs of law ID and weight; a new entry starts at 2 for
            // case 25 and at -2 for case 26, and an existing one changes by 1.
            if (Instance.Country.PopulationLaws.Any(x => x[0] == m.Settings.Data[0]))
              Instance.Country.PopulationLaws.Find(x => x[0] == m.Settings.Data[0])[1] += 1;
            else
              Instance.Country.PopulationLaws.Add(new List<int>() { (int)m.Settings.Data[0] , 2 });
          }
          catch (Exception e) { Log.ERROR(46, e); }
          break;

        case 26:
          try
          {
            if (Instance.Country.PopulationLaws.Any(x => x[0] == m.Settings.Data[0]))
              Instance.Country.PopulationLaws.Find(x => x[0] == m.Settings.Data[0])[1] -= 1;
            else
              Instance.Country.PopulationLaws.Add(new List<int>() { (int)m.Settings.Data[0], -2 });
          }
          catch (Exception e) { Log.ERROR(47, e); }
          break;

        default: Log.WARNING("No mission id found"); break;
      }

      // Easier difficulty levels raise the reward; any level not listed gets the same 0.9 as M5.
      switch(Instance.Difficulty.Main)
      {
        case _Difficulty._Main.M1: voters *= 1.05f; break;
        case _Difficulty._Main.M2: voters *= 1.02f; break;
        case _Difficulty._Main.M3: voters *= 1f; break;
        case _Difficulty._Main.M4: voters *= 0.95f; break;
        case _Difficulty._Main.M5: voters *= 0.9f; break;
        default: voters *= 0.9f; break;
      }

      // Interviews from the last 80 turns reduce the reward by 0.8 for each active mission and for
      // each mission with the same ID; two such matches give 0.64.
      List<_Mission> interviewMissions = Instance.Party.Country.Calendar.GetElements<_Interview>(Instance.Turn - 80, Instance.Turn - 1)
        .Select(x => x.Mission).ToList();

      // Если есть одинаковые, то множитель 0.8
      // Если есть другие активные, то множитель 0.8
      for (int i = 0; i < interviewMissions.Count(x => x.Status == _Mission._Status.Active); i++) voters *= 0.8f;
      for (int i = 0; i < interviewMissions.Count(x => x.ID == m.ID); i++) voters *= 0.8f;

      return voters;
    }

    // Отслеживание изменений для завершения/провала
    internal static void OnTurn()
    {
      // This list stays empty here, so the loop at the end adds nothing.
      List<_MissionData> toAdd = new List<_MissionData>();

      // Complete changes a mission's status while this loop runs over MissionsActive, which only
      // works if MissionsActive builds a fresh collection.
      foreach (_Mission m in Instance.Party.MissionsActive)
      {
        switch(m.Data.ID)
        {
          case 3: if (Instance.Country.Budget >= m.Settings.Value ) Complete(m); break;
          case 4: if (Instance.Country.Happiness >= m.Settings.Value ) Complete(m); break;

          case 7:
            // Victory missions end the game for whoever ranks first once the threshold is reached,
            // whether or not it is the player's country.
            if (Instance.World.RankPopulation[0].Population >= 1000)
            {
              if (Instance.World.RankPopulation[0].ID == Instance.Country.ID) { Instance.Data.Complete(Instance._Status.Victory, 4, Instance.Country.ID); m.Status = _Mission._Status.Completed; }
              else { Instance.Data.Complete(Instance._Status.Failure, 4, Instance.World.RankPopulation.FirstOrDefault().ID); m.Status = _Mission._Status.Failed; }
            }
            break;

          case 10:
            // This is checked only when every seat is filled, because the party test reads Person
            // on every seat.
            if(!Instance.Country.Parliament.Plenary.Seats.Any(x => x.Person == null))
            {
              int id = Instance.Country.Parliament.Plenary.Seats.First().Person.Party.ID;
              if (Instance.Country.Parliament.Plenary.Seats.All(x => x.Person.Party.ID == id))
              {
                if (id == Instance.Party.ID) { Instance.Data.Complete(Instance._Status.Victory, 4, Instance.Country.ID); m.Status = _Mission._Status.Completed; }
                else { Instance.Data.Complete(Instance._Status.Failure, 4, Instance.Country.ID); m.Status = _Mission._Status.Failed; }
              }
            }
            break;

          case 12:
            if (Instance.World.RankPoints[0].Points >= 100)
            {
              if (Instance.World.RankPoints[0].ID == Instance.Country.ID) { Instance.Data.Complete(Instance._Status.Victory, 4, Instance.Country.ID); m.Status = _Mission._Status.Completed; }
              else { Instance.Data.Complete(Instance._Status.Failure, 4, Instance.World.RankPoints.FirstOrDefault().ID); m.Status = _Mission._Status.Failed; }
            }
            break;

          case 17:
            if (Instance.World.RankPoints[0].Points >= 200)
            {
              if (Instance.World.RankPoints[0].ID == Instance.Country.ID) { Instance.Data.Complete(Instance._Status.Victory, 4, Instance.Country.ID); m.Status = _Mission._Status.Completed; }
              else { Instance.Data.Complete(Instance._Status.Failure, 4, Instance.World.RankPoints.FirstOrDefault().ID); m.Status = _Mission._Status.Failed; }
            }
            break;

          case 18:
            if (Instance.World.RankPoints.FirstOrDefault().Points >= 300)
            {
              // Unlike cases 7 to 17, these compare the ranking entry with the country object
              // itself, not its ID.
              if (Instance.World.RankPoints.FirstOrDefault() == Instance.Country) { Instance.Data.Complete(Instance._Status.Victory, 4, Instance.Country.ID); m.Status = _Mission._Status.Completed; }
              else { Instance.Data.Complete(Instance._Status.Failure, 4, Instance.World.RankPoints.FirstOrDefault().ID); m.Status = _Mission._Status.Failed; }
            }
            break;

          case 21:
            if (Instance.World.RankPoints.FirstOrDefault().Points >= 50)
            {
              if (Instance.World.RankPoints.FirstOrDefault() == Instance.Country) { Instance.Data.Complete(Instance._Status.Victory, 4, Instance.Country.ID); m.Status = _Mission._Status.Completed; }
              else { Instance.Data.Complete(Instance._Status.Failure, 4, Instance.World.RankPoints.FirstOrDefault().ID); m.Status = _Mission._Status.Failed; }
            }
            break;

          case 22:
            if (Instance.World.RankPopulation.FirstOrDefault().Population >= 2000)
            {
              if (Instance.World.RankPopulation.FirstOrDefault() == Instance.Country) { Instance.Data.Complete(Instance._Status.Victory, 4, Instance.Country.ID); m.Status = _Mission._Status.Completed; }
              else { Instance.Data.Complete(Instance._Status.Failure, 4, Instance.World.RankPopulation.FirstOrDefault().ID); m.Status = _Mission._Status.Failed; }
            }
            break;

          case 24: if (Instance.Country.Democracy > m.intData[0] ) Complete(m); break;
          case 27: if (Instance.Country.ResearchBalance > m.intData[0] ) Complete(m); break;
          case 28: if (Instance.Country.Corruption <= (m.intData[0]-5) ) Complete(m); break;
        }
      }

      foreach (_MissionData d in toAdd)
        Add(d.ID, true);
    }

    // Результаты выборов по разным позициям
    internal static void OnElection()
    {
      foreach (_Mission m in Instance.Party.MissionsActive)
      {
        switch (m.ID)
        {
          case 1: if (Instance.Party.Lawmakers.Count > 0) Complete(m); break;
        }
      }

      // An election that leaves the party without lawmakers grants achievement 19 whatever
      // missions are active.
      if (Instance.Party.Lawmakers.Count == 0)
        _Achievement.Complete(19);
    }

    // Отслеживание голосований
    internal static void OnVoteLaw(_VoteLaw vote, bool approved)
    {
      foreach (_Mission m in Instance.Party.MissionsActive)
      {
        switch (m.ID)
        {
          case 5:
            // Only TAX laws the party itself proposed for writing count, and only if they pass.
            if (vote.Law.Data.Type == _Law._Type.TAX && vote.Person.Party == Instance.Party && vote.Mode == _Law._Mode.Write)
            if (approved) Complete(m);
            break;

          case 6:
            if (vote.Law.ID == m.intData[0] && vote.Mode == _Law._Mode.Remove)
              if (approved) Complete(m);
            break;

          case 13:
            if (vote.Law.Data.Type == _Law._Type.TAX)
              switch (vote.Mode)
              {
                case _Law._Mode.Remove: if (approved) Complete(m); break;
                // A passed new tax does not end mission 13; it costs the party 0.3 to 0.8 voters.
                case _Law._Mode.Write: if (approved) Instance.Party.RemoveVoters(_Random.Range(0.3f, 0.8f)); break;
              }
            break;
        }
      }
    }

    /// <summary>
    /// Завершение задания с наградой для партии.
    /// </summary>
    /// <param name="m"></param>
    internal static void Complete(_Mission m)
    {
      // Only Time and Action missions pay out; Statement does nothing and Victory can only grant
      // an achievement.
      switch (m.Data.Type)
      {
        case _Type.Time:
        case _Type.Action:
          Instance.Party.AddMoney(m.Money);
          Instance.Party.AddBlack(m.Black);

          // Добавляем влияние и избирателей в очередь
          // Множитель на избирателей определяет сложность задания
          // В конструкторе меньше -> легче вычислить проигравшего
          List<float> percents = new List<float>();

          switch (m.ID)
          {
            case 1: break;
            // Mission 1 queues its voter reward with no percentage steps; all others pass four
            // decreasing shares.
            default: percents.AddRange(new float[] { 0.20f, 0.15f, 0.10f, 0.05f }); break;
          }

          Instance.Party.AddVotersQueue(0.80f, percents.ToArray());
          break;

        case _Type.Statement:
          break;

        case _Type.Victory:
          if (Instance.Data.Achievements && Instance.Data.hardcore)
            _Achievement.Complete(20);
          break;
      }

      // Every path sets the status and the turn and raises an alert, whatever the type.
      m.Status = _Mission._Status.Completed;
      m.turnCompleted = Instance.Turn;
      _Alert.Add(m);
    }

    /// <summary>
    /// Провал выполнения задания.
    /// </summary>
    /// <param name="m"></param>
    internal static void Failure(_Mission m)
    {
      m.Status = _Mission._Status.Failed;
      _Alert.Add(m);

      // Сложность
      float naivety = _Math.Linear(Instance.Country.Data.Naivety, 20, 60, 1f, 1.5f, true);
      Instance.Party.RemoveVoters(m.Voters * _Random.Range(naivety - 0.35f, naivety + 0.35f));

      if (Instance.Data.Achievements)
      {
        int count = 0;

        // Looks at only the last five missions in the list; achievement 14 needs all five to have
        // failed.
        for (int i = Math.Max(0, Instance.Party.Missions.Count - 5), c = Instance.Party.Missions.Count - 1; c >= i; c--)
        {
          if (Instance.Party.Missions[c].Status == _Mission._Status.Failed)
            count++;
        }

        if (count >= 5)
          _Achievement.Complete(14);
      }
    }

    /// <summary>
    /// This decides per mission whether an interview may offer it; IDs not listed always pass.
    /// </summary>
    internal static bool Requirements(_MissionData m, _Interview interview)
    {
      switch (m.ID)
      {
        case 14:
          // Протекционизм нет, если нет депутатов в партии или игрок президент
          if (Instance.Party.Lawmakers.Count > 0
            && interview.Member.Degree != _Person._Degree.President)
              return true;
          return false;

        case 23:
          if (interview.Member.Degree == _Person._Degree.President)
            return true;
          return false;

        case 16:
          if (Instance.Country.Parliament.Government.President != null)
            if (Instance.Country.Parliament.Government.President.partyID != Instance.Party.ID)
              return true;
          return false;

        default:
          return true;
      }
    }

    internal string GetName(int countryID)
    {
      // Уточняю название для странового задания (где указано константное исключение)
      // ID особого задания согласно данным на странице сложности
      try
      {
        // Names holding '|' carry country-specific variants; only mission 16 splits them, and
        // other IDs return the full text.
        if (Language.Missions[ID].Elements[0].Contains('|'))
        {
          switch (ID)
          {
            case 16:
              string[] variants = Language.Missions[ID].Elements[0].Split('|');

              string name;
              switch (countryID)
              {
                case 2: name = variants[2]; break;
                case 15: name = variants[2]; break;

                case 1:
                case 3:
                case 4:
                case 6:
                case 7:
                case 16:
                case 17:
                  name = variants[1]; break;

                default: name = variants[0]; break;
              }

              // The text is trimmed by one space at each end; an empty variant throws and falls to
              // the catch, which returns an empty string.
              if (name[0] == ' ') name = name.Remove(0, 1);
              if (name.Last() == ' ') name = name.Remove(name.Count() - 1);
              return name;
          }
        }

        return Language.Missions[ID].Elements[0];
      }
      catch { Log.ERROR(50, "Weird error with mission indexing"); }

      return "";
    }

    /// <summary>
    /// Данные типа _MissionData, на основе которого создаётся задание.
    /// </summary>
    internal _MissionData Data
    {
      get
      {
        return Lib.Missions[ID];
      }
    }

    /// <summary>
    /// Поиск заданий, доступных при условии проведения интервью с конкретным членом партии.
    /// </summary>
    /// <param name="interview"></param>
    /// <returns></returns>
    internal static List<_Mission> GetAvailable(_Interview interview)
    {
      List<_Mission> missions = new List<_Mission>();

      // A mission is offered only if the country has its research, its requirements pass and its
      // plan is Interview.
      foreach (_MissionData d in Lib.Missions.Values)
      {
        // Партия имеет исследование, требуемое для задания
        if (Instance.Country.Researches.Any(x => x.ID == d.Research.ID))
        // Задание удовлетворяет требованиям интервью
        if (Requirements(d, interview))
        // При выборе интервью мы можем сгенерировать только такие задания
        if (d.Plan == _Mission._Plan.Interview)
          missions.Add(new _Mission(d, false));
      }

      return missions;
    }

    /// <summary>
    /// A mission is listed only while no mission with the same ID is active.
    /// </summary>
    internal bool Listed
    {
      get
      {
        if (Instance.Party.MissionsActive.Any(x => x.ID == ID))
          return false;

        return true;
      }
    }
  }
}

// Stands in for Unity's user-reporting client: no server here, each sent report is stored under the persistent data path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Unity.Cloud.UserReporting.Client;
using UnityEngine;

namespace Unity.Cloud.UserReporting
{
	public struct UserReportNamedValue
	{
		public string Name, Value;
		public UserReportNamedValue(string name, string value) { Name = name; Value = value; }
	}

	public struct UserReportAttachment
	{
		public string Name, FileName, ContentType;
		public byte[] Data;
		public UserReportAttachment(string name, string fileName, string contentType, byte[] data) { Name = name; FileName = fileName; ContentType = contentType; Data = data; }
	}

	public class UserReport
	{
		public string Summary = "";
		public List<UserReportAttachment> Attachments = new List<UserReportAttachment>();
		public List<UserReportNamedValue> Dimensions = new List<UserReportNamedValue>();
		public List<UserReportNamedValue> Fields = new List<UserReportNamedValue>();
	}
}

namespace Unity.Cloud.UserReporting.Client
{
	public interface IUserReportingPlatform
	{
		void Post(string endpoint, string contentType, byte[] content, Action<float, float> progressCallback, Action<bool, byte[]> callback);
	}

	public class UserReportingClientConfiguration { }

	// Work is queued and done when the updater steps the client, one step a frame, as in Unity.
	public class UserReportingClient
	{
		readonly Queue<Action> work = new Queue<Action>();
		public UserReportingClient(IUserReportingPlatform platform) { Platform = platform; }
		public IUserReportingPlatform Platform { get; }
		public string ProjectIdentifier => "";
		public bool IsSelfReporting { get; set; }
		public bool SendEventsToAnalytics { get; set; }
		/// <summary>
		/// The report arrives empty in this stub, while Unity's client first fills it with device
		/// metadata, log messages and screenshots.
		/// </summary>
		public void CreateUserReport(Action<UserReport> callback) { work.Enqueue(() => callback(new UserReport())); }
		public void SendUserReport(UserReport report, Action<float, float> progressCallback, Action<bool, UserReport> callback)
		{
			work.Enqueue(() =>
			{
				string reports = Path.Combine(Application.persistentDataPath, "Reports");
				int n = 1;
				while (Directory.Exists(Path.Combine(reports, n.ToString()))) n++;
				string dir = Directory.CreateDirectory(Path.Combine(reports, n.ToString())).FullName;
				var text = new StringBuilder("Summary: " + report.Summary + "\n");
				foreach (var v in report.Dimensions) text.Append("Dimension " + v.Name + ": " + v.Value + "\n");
				foreach (var v in report.Fields) text.Append(v.Name + ": " + v.Value + "\n");
				File.WriteAllText(Path.Combine(dir, "report.txt"), text.ToString());
				foreach (var a in report.Attachments) File.WriteAllBytes(Path.Combine(dir, a.FileName), a.Data);
				progressCallback(1f, 1f);
				callback(true, report);
			});
		}
		public void Update() { if (work.Count > 0) work.Dequeue()(); }
	}
}

namespace Unity.Cloud.UserReporting.Plugin
{
	// No network: a post always fails.
	public class UnityUserReportingPlatform : IUserReportingPlatform
	{
		public void Post(string endpoint, string contentType, byte[] content, Action<float, float> progressCallback, Action<bool, byte[]> callback) { callback(false, new byte[0]); }
	}

	public static class UnityUserReporting
	{
		public static UserReportingClient CurrentClient { get; private set; }
		public static void Configure(IUserReportingPlatform platform, UserReportingClientConfiguration configuration) { CurrentClient = new UserReportingClient(platform); }
		public static void Configure(UserReportingClientConfiguration configuration) { Configure(new UnityUserReportingPlatform(), configuration); }
	}

	// A one-step coroutine: each run steps the current client once.
	public class UnityUserReportingUpdater : IEnumerator
	{
		public object Current => null;
		public bool MoveNext() { UnityUserReporting.CurrentClient.Update(); return false; }
		public void Reset() { }
	}
}

using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Ralnelin.Tests
{
	/// <summary>
	/// Each test starts from a reset world with its own persistent-data folder, and with the game's
	/// static event table emptied.
	/// </summary>
	public abstract class WorldTest : IDisposable
	{
		protected readonly string DataPath;

		protected WorldTest()
		{
			DataPath = Path.Combine(Path.GetTempPath(), "ralnelin-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(DataPath);
			Host.Reset(DataPath);
			foreach (FieldInfo field in typeof(EventManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
			{
				object table = field.GetValue(null);
				if (table is IDictionary) ((IDictionary)table).Clear();
				if (table is IList) ((IList)table).Clear();
			}
		}

		public void Dispose()
		{
			Host.Reset();
			try { Directory.Delete(DataPath, true); } catch (IOException) { }
		}
	}
}

/*
 * Stores the session ID in a local SQLite database file, MyData.db in the app data directory,
 * using an AppSettings table. Every public method first awaits Init, which opens the connection
 * and creates the table once, then reuses the static connection afterwards.
 */
using Guillotine.Shared.Models;
using SQLite;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Guillotine.Services
{
	public static class SessionService
	{
		#region Properties
		static SQLiteAsyncConnection db;
		#endregion

		#region Initialization
		static async Task Init()
		{
			if (db != null)
				return;

			db = new SQLiteAsyncConnection(System.IO.Path.Combine(FileSystem.AppDataDirectory, "MyData.db"), storeDateTimeAsTicks: true);
			var dbResult = await db.CreateTableAsync<AppSettings>();
		}
		#endregion

		#region "Main Methods"
		public static async Task<int> GetNumRecsInAppSettings()
		{
			await Init();

			return await db.Table<AppSettings>().CountAsync();
		}

		/// <summary>
		/// Always inserts a new row, even when one already exists.
		/// </summary>
		public static async Task AddSessionInfo(string sessionID)
		{
			await Init();

			var settings = new AppSettings();
			settings.SessionID = sessionID;

			await db.InsertAsync(settings);
		}

		public static async Task UpdateSessionInfo(string sessionID)
		{
			await Init();

			var settings = await GetSessionInfo();

			if (settings != null)
			{
				settings.SessionID = sessionID;

				await db.UpdateAsync(settings);
			}
		}

		public static async Task<AppSettings> GetSessionInfo()
		{
			await Init();

			var settings = await db.Table<AppSettings>().FirstOrDefaultAsync();

			// An empty table yields a new, unsaved AppSettings rather than null, so callers can
			// read SessionID without a null check.
			if (settings == null)
			{
				return new AppSettings();
			}
			else
			{
				return settings;
			}
		}
		#endregion
	}
}

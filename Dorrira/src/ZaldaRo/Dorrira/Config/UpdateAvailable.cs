/*
 * Builds the list of available releases from a workbook stored online. GetAvailableUpdatesList
 * calls GetReleaseDatabase, which decrypts the stored link, turns it into a Google Drive
 * direct-download URL and saves the response into the user's download folder through
 * DownloadRawFile. The saved file's path is then read as a workbook, and each row of its first
 * table becomes a ReleaseData.
 */
using ZaldaRo.Word.Config;
using ZaldaRo.Word.Config.Reader;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mime;
using System.Threading.Tasks;
using XZen.Core.Security;

namespace ZaldaRo.Dorrira.Config
{
	public class UpdateAvailable
	{
		/// <summary>
		/// An encrypted share link; only GetDecryptLink can turn it into the URL that
		/// GetReleaseDatabase uses.
		/// </summary>
		public static string LatestReleaseDBXLSX = "HHe6+777CfbF+N+iaqiiX7vgUaaiPjaUWx2ADg/i7vKG4QG02A3UNofWtsnksPtHVqLNqgJIQxSLlG4mbMZtuxwbsPer13poWoUYwjCne5hx+sB/ayil4Q7fvS+XBZGI";
		public static string DefaultDownload = "HHe6+777CfbF+N+iaqiiX7vgUaaiPjaUWx2ADg/i7vJryPUNooUvdmBAKvK6xPNYgPTmrJpnWdCqm0vC/SrZmeEsbBFCl+WMYcGUjgbGdClBN/j3tFjUmLRAGmEFbDHh";
		public async Task<string> GetReleaseDatabase()
		{
			var url = GetDecryptLink(LatestReleaseDBXLSX);
			var dbfile = await DownloadFileFromGoogleDrive(url);
			return dbfile;
		}
		public async Task<List<ReleaseData>> GetAvailableUpdatesList()
		{
			List<ReleaseData> workspace = [];
			var file= await GetReleaseDatabase();
			ExcelReader excelreader = new ExcelReader(file);
			DataSet ds = excelreader.ReadDataSet();
			DataTable dt = ds.Tables[0];
			// The first table must have columns named App, LinkName, Release, ReleaseDate,
			// UpdateLink and Version; Field<T> throws if a column is missing or its type does not
			// match, and empty cells become null.
			var names = from r in dt.AsEnumerable()
						select new ReleaseData()
						{
							App = r.Field<string>("App"),
							LinkName = r.Field<string>("LinkName"),
							Release = r.Field<string>("Release"),
							ReleaseDate = r.Field<DateTime?>("ReleaseDate"),
							UpdateLink = r.Field<string>("UpdateLink"),
							Version = r.Field<double?>("Version"),
						};

			workspace.AddRange(names);
			return workspace;
		}
		public string GetDecryptLink(string encryptedLinkurl)
		{			
			// The decryption succeeds only if the same code-level secret was used to encrypt the
			// string.
			var secretPasswd= ConfigOption.defaultCodeLevelSecret;
			SecurityManager manager = new SecurityManager(secretPasswd);
			var url = manager.Decrypt(encryptedLinkurl);
			return url;
		}
		public  async Task<string> DownloadFileFromGoogleDrive(string url)
		{
			var segments=url.Split('/');
			if(segments.Length<6)
			{
				throw new Exception("The url is not in correct format.");
			}
			var fileid = segments[5];
			var gurl = "https://drive.google.com/uc?export=download&id=" + fileid;
			var file=await DownloadRawFile(gurl);
			return file;
		}
		public async Task<string> DownloadFileFromFtp(string url)
		{
			var file= await DownloadRawFile(url);
			return file;
		}
		public string GetDownloadFolder()
		{
			try
			{
				string pathDownload = string.Empty;
				// The lookup order is the per-user registry download directory, then UserProfile
				// plus "\downloads"; any exception falls back to the current directory.
				RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Explorer\\Main");
				if (key != null) pathDownload = (string)key.GetValue("Default Download Directory");

				if (string.IsNullOrEmpty(pathDownload)) pathDownload = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\downloads";

				return pathDownload;
			}
			catch (Exception ex)
			{
				return Environment.CurrentDirectory;
			}

		}

		private async void DownloadFileAsync(string url, string filename)
		{
			try
			{
				WebClient client = new WebClient();
				await client.DownloadFileTaskAsync(new Uri(url), filename);				
			}
			catch (Exception ex)
			{
				// The original WebClient failure is kept as the inner exception.
				throw new Exception("File download failed", ex);
			}
		}
		/// <summary>
		/// The file name comes from the Content-Disposition header when present, otherwise from the
		/// last URL path segment; for a "uc?export=download&amp;id=…" URL that segment is "uc".
		/// File.Create overwrites an existing file of that name.
		/// </summary>
		private async Task<string> DownloadRawFile(string url)
		{
			var request = (HttpWebRequest)WebRequest.Create(url);
			string filename = "";
			string destinationpath = GetDownloadFolder();
			if (!Directory.Exists(destinationpath))
			{
				Directory.CreateDirectory(destinationpath);
			}
			WebResponse? tresponse = null;
			try
			{				
				tresponse = await request.GetResponseAsync();
				var response = (HttpWebResponse)tresponse;
				var path = response.Headers["Content-Disposition"];
				if (String.IsNullOrWhiteSpace(path))
				{
					
					Uri uri = new Uri(@url);
					filename = Path.GetFileName(uri.LocalPath);
				}
				else
				{
					var contentDisposition = new ContentDisposition(path);			
					filename = Path.GetFileName(contentDisposition.FileName);
				}


				Stream responseStream = response.GetResponseStream();


				using (Stream fileStream = File.Create(Path.Combine(destinationpath, filename)))
				{
					responseStream.CopyTo(fileStream);
				}
			}
			finally
			{
				// The response is closed even when the stream copy throws.
				if (tresponse != null)
				{
					tresponse?.Close();
				}
			}
			return Path.Combine(destinationpath, filename);
		}
	}

}

/*
 * Builds recording file names of the form "<DesiredFileName> <sequence>[-<try>] (<input>)[
 * <audio>][ <quality>]" under RelativePath, and finds a sequence number not already used on the
 * given drives. CheckForNewFileName scans the drives with GetFilesInPattern and calls
 * IncreaseSequence until no ready drive holds a match, so it needs to run before GetFilePath when
 * names must not clash. SequenceNumber 0 is written as no number at all.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;


namespace Components.UI.Record.Drives
{
	public class IncrementingFileName
	{
		public IncrementingFileName(string relativePath, string baseFileName, params string[] drives)
		{
			BaseFileName = DesiredFileName = baseFileName;
			Drives = drives;
			RelativePath = relativePath;
		}

		public string RelativePath { get; private set; }
		public string BaseFileName { get; private set; }

		public string DesiredFileName { get; set; }

		public string[] Drives { get; set; }


		public int SequenceNumber { get; private set; }


		public string GetFilePath(string inputName, string audioName, string qualityKey, int? sourceIndex)
		{
			return GetFilePath(inputName, 0, audioName, qualityKey, sourceIndex);
		}
		public string GetFilePath(string inputName, int tryCounter, string audioName, string qualityKey, int? sourceIndex)
		{
			return CreatePath(inputName, tryCounter, audioName, qualityKey, sourceIndex);
		}


		public string[] GetFilesInPattern(string path, bool inSeq)
		{
			return GetFilesInPattern(Directory.GetFiles(path), inSeq);
		}
		/// <summary>
		/// Matches full paths, since the pattern needs a backslash before the name. With inSeq only
		/// the current number matches, otherwise any digits; the number must be followed by a space
		/// or "-&lt;try&gt;", so for "Game" and sequence 2, "...\Game 2 (Cam1).mp4" and "...\Game
		/// 2-1 (Cam1)" match but "...\Game 20 (Cam1)" does not.
		/// </summary>
		public string[] GetFilesInPattern(string[] files, bool inSeq)
		{
			var dFile = Regex.Escape(DesiredFileName);
			var pattern = string.Format(@"\\{0}{1}(|\-\d+) [^\\]+", (string.IsNullOrEmpty(dFile)?"":dFile+" "), inSeq ? SequenceNumber == 0 ? "" : SequenceNumber.ToString() : @"\d+");
			var reg = new Regex(pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);
			return (from n in files where reg.IsMatch(n) select n).ToArray();
		}

		/// <summary>
		/// Restarts from the first drive after each increment, so a number free on one drive but
		/// used on another is skipped. Example from 1: D holds "Game 1 (Cam1)" so it becomes 2, E
		/// holds "Game 2 (Cam1)" so 3, and a full rescan finding nothing stops at 3. Not-ready
		/// drives and drives that throw are skipped.
		/// </summary>
		public void CheckForNewFileName()
		{
			if (Drives == null || Drives.Length == 0) return;
			var directories = new Dictionary<string, string[]>();
			

			 bool fileExists = false;
			do
			{
				fileExists = false;
				foreach (var testDrive in Drives)
				{
					try
					{
						var info = new DriveInfo(testDrive);
						if (!info.IsReady) continue;
						var fullDir = Path.Combine(testDrive, RelativePath);

						if (!Directory.Exists(fullDir))
						{
							// A missing directory is created on the spot and recorded as empty, so
							// it never matches.
							Directory.CreateDirectory(fullDir);
							directories.Add(fullDir, new string[0]);
							continue;
						}
						string[] files= null;
						// File lists are read once per directory and reused on later passes of the
						// loop; files created meanwhile are not seen.
						if (directories.ContainsKey(fullDir))
						{
							files = directories[fullDir];
						}
						else
						{
							files = Directory.GetFiles(fullDir);
							directories.Add(fullDir, files);
						}
						
						var matchingFiles = GetFilesInPattern(files, true);
								
					    if (matchingFiles.Count() > 0)
					    {
					        fileExists = true;
					        IncreaseSequence();
					        break;
					    }
					}
					catch
					{

					}
				}
			} while (fileExists);
		}

		/// <summary>
		/// Counts distinct sequence numbers among matching files on primaryDrive only, returning 0
		/// if the directory is missing. Example: "Game 1 (Cam1)", "Game 1 (Cam2)" and "Game 3-1
		/// (Cam1)" form groups 1 and 3, giving 2.
		/// </summary>
		public int GetAvailableCount(string primaryDrive)
		{
			var fullDir = Path.Combine(primaryDrive, RelativePath);
			if (!Directory.Exists(fullDir))
			{
				return 0;
			}
			var dFile = Regex.Escape(DesiredFileName);
			var pattern = string.Format(@"\\{0}(?<seq>\d+)(|\-\d+) [^\\]+", (string.IsNullOrEmpty(dFile) ? "" : dFile + " "));
			var reg = new Regex(pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);
			var matchingFiles = GetFilesInPattern(fullDir, false);
			
			var grps = matchingFiles.GroupBy(grpx =>
			     	{
			            var m = reg.Match(grpx);
			            if (m == null) return -1;
			            return int.Parse(m.Groups["seq"].Value);
			        });

			
			return grps.Count();

		}

		/// <summary>
		/// Example: DesiredFileName "Game", sequence 2, try 1, input "Cam1", source index 3 and
		/// audio "Mic" give RelativePath\"Game 2-1 (Cam1-3) Mic". With sequence 0 the number
		/// vanishes and "Game  (Cam1)" keeps two spaces, which the sequence-0 pattern also expects.
		/// </summary>
		string CreatePath(string inputName, int tryCounter, string audioName, string qualityKey, int? sourceIndex)
		{
			if(sourceIndex != null)
			{
				// A dash separates the index only when the input already ends in a digit, so
				// "Cam1" with 3 becomes "Cam1-3" but "Cam" becomes "Cam3".
				inputName = inputName + (inputName.Length > 0 && char.IsNumber(inputName[inputName.Length - 1]) ? "-" : "") +sourceIndex.Value;
			}
			return Path.Combine(RelativePath, string.Format("{0}{1}{2} ({3}){4}{5}",
														(string.IsNullOrEmpty(DesiredFileName) ? string.Empty : DesiredFileName + " "),
	                                                   (SequenceNumber == 0 ? "" : SequenceNumber.ToString("0")),
														tryCounter > 0 ? "-" + tryCounter : string.Empty, 
														inputName,
														string.IsNullOrEmpty(audioName) ? string.Empty : " " + audioName,
														string.IsNullOrEmpty(qualityKey) ? string.Empty : " " + qualityKey));
		}
		
		public void IncreaseSequence()
		{
			SequenceNumber++;
		}
	}
}

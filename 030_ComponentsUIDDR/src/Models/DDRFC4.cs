/*
 * Builds XML from stored DDR data. GetXML creates the shared session state under a lock on its
 * first call and reads every DDR from it. It returns one "ddr" element with one "preset" child per
 * preset. The file-path overload parses one serialized preset from disk and passes it to the same
 * preset-to-XML method.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FrameWork.Communication4.CLR;
using FrameWork.Data.DDR;
using static FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types;
using Google.ProtocolBuffers;

namespace Components.UI.DDR.Models
{
	internal static class DDRFC4
	{
		/// <summary>
		/// Boxed object that guards the one-time creation of _session; any non-null reference works
		/// as the lock target.
		/// </summary>
		private static Object _lock = 0;
		private static StateData<all_ddrs.Builder> _session = null;

		/// <summary>
		/// Get the DDR, encoded as XML.
		/// </summary>
		public static XElement GetXML( int ddrIndex )
		{
			lock( _lock )
			{
				// A failure while creating the state is swallowed, so _session stays null and the
				// next call tries again; until then callers get null.
				try
				{
					if( _session == null )
						_session = new StateData<all_ddrs.Builder>( "AllDDRs.state", new all_ddrs.Builder() );
				}
				catch { }
			}

			if( _session == null )
				return null;

			all_ddrs.Builder data = _session.GetData();

			// An index past the end returns null instead of throwing: with 2 DDRs, index 2 or
			// higher gives null.
			if( data.DdrsCount <= ddrIndex )
				return null;

			return new XElement( "ddr",
				from preset in data.GetDdrs( ddrIndex ).PresetsList
				select GetPresetXML( preset ) );
		}

		/// <summary>
		/// Null clip strings become empty attributes; preset fields are written as they are. The
		/// record keeps no audio flag: a clip has audio while its level (1 when unset) is above 0.
		/// </summary>
		private static XElement GetPresetXML( preset_type preset )
		{
			return new XElement( "preset",
				from clip in preset.ClipsList
				select new XElement( "clip",
					new XAttribute( "path", clip.Filename ?? String.Empty ),
					new XAttribute( "thumbnail_path", clip.ThumbnailPath ?? String.Empty ),
					new XAttribute( "alias", clip.Alias ?? String.Empty ),
					new XAttribute( "comment", clip.Comment ?? String.Empty ),
					new XAttribute( "tag", clip.Tag ?? String.Empty ),
					new XAttribute( "start_macro", clip.StartMacroName ?? String.Empty ),
					new XAttribute( "stop_macro", clip.StopMacroName ?? String.Empty ),
					new XAttribute( "speed", clip.Speed ),
					new XAttribute( "audio_level", clip.AudioLevel ),
					new XAttribute( "has_audio", clip.AudioLevel > 0 ),
					new XAttribute( "clipin", clip.In ),
					new XAttribute( "clipout", clip.Out ),
					new XAttribute( "duration", clip.Duration ) ),

				new XAttribute( "speed", preset.Speed ),
				new XAttribute( "single_mode", preset.Singleclip ),
				new XAttribute( "loop", preset.Loop ),
				new XAttribute( "auto_play", preset.Autoplay ),
				new XAttribute( "selected_index", preset.Clipindex ),
				new XAttribute( "name", preset.Name ),
				new XAttribute( "ap_switcher_index", preset.AutoplaySwitcherIndex ),
				new XAttribute( "ap_on_pgm", preset.OnPGMAutoplay ),
				new XAttribute( "ap_in_trans_type", (int)preset.AutoplayInTransitionType ),
				new XAttribute( "ap_in_trans_index", preset.AutoplayInSelectedTransitionIndex ),
				new XAttribute( "ap_out_trans_type", (int)preset.AutoplayOutTransitionType ),
				new XAttribute( "ap_out_trans_index", preset.AutoplayOutSelectedTransitionIndex ) );
		}

		/// <summary>
		/// Get a preset file, encoded as XML.
		/// </summary>
		public static XElement GetPresetXML( string filePath )
		{
			preset_type.Builder preset = new preset_type.Builder();

			// A missing file throws from the FileStream constructor, which is outside the catch
			// below, so the exception reaches the caller.
			using( FileStream fs = new FileStream( filePath, FileMode.Open ) )
			{
				try
				{
					// A parse failure returns null; the using block still closes the stream.
					preset.MergeFrom( fs );
				}
				catch
				{
					return null;
				}
			}

			// Build turns the builder into a read-only preset_type for the private overload.
			return GetPresetXML( preset.Build() );
		}
	}
}

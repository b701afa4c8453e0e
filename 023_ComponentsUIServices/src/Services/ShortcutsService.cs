/*
 * Maps commands from shortcut providers onto named shortcuts in the Shortcuts component and routes
 * fired shortcuts back to those commands. Registration walks a provider tree, names each command
 * by its ancestors' prefixes joined with underscores, stores it in a list per name, and attaches
 * ShortcutHandler once per name. When a shortcut fires, ShortcutHandler wraps the event in a
 * CommandState and RunShortcut calls every registered command handler for that name; SetState fans
 * out state the same way. The remaining public methods build names the same way and push triggers,
 * macro sends or state changes into the Shortcuts component.
 */
using Components.UI.Services.Entities;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Shortcuts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ICommand = Components.UI.Services.Interfaces.Entities.ICommand;

namespace Components.UI.Services.Services
{
	public class ShortcutsService : IShortcutsService
	{
		private Shortcuts.Shortcuts _shortcuts;
		/// <summary>
		/// Several providers can add commands under one name; all of them run when it fires.
		/// </summary>
		private Dictionary<string, List<ICommand>> _assignedShortcuts;
		private const string Seperator = "_";

		public ShortcutsService(Shortcuts.Shortcuts shortcuts)
		{
			_shortcuts = shortcuts;
			_assignedShortcuts = new Dictionary<string, List<ICommand>>();
			shortcuts.AddFilter(new ShortcutTranslator(this));
		}

		public void RegisterProvider(IShortcutProvider shortcutsProvider, bool children)
		{
			if (shortcutsProvider == null)
			{
				return;
			}
			// The provider's Begin and End calls bracket its own commands and, when children is
			// true, the whole recursive registration of its subtree.
			shortcutsProvider.ShortcutsService = this;
			shortcutsProvider.ShortcutsRegisterBegin();
			string prefix = GetShortcutName(shortcutsProvider);
			foreach (var command in shortcutsProvider.Commands)
			{
				// An empty prefix still gets the separator, giving "_name".
				string commandName = string.Format("{0}{1}{2}",
					prefix, Seperator, command.Name);
				// Attaching only on the first sighting of a name matters: each extra attachment
				// would run the whole command list again per trigger.
				bool init = _assignedShortcuts.Any(x => x.Key == commandName);
				GetCommandsListByShortcutName(commandName, true).Add(command);
				if (!init)
				{
					_shortcuts.AttachToShortcut(commandName, ShortcutHandler);
				}
			}
			if (children)
			{
				foreach (var child in shortcutsProvider.ShortcutProviderChildren)
				{
					if (child != null)
					{
						// An existing parent is kept; otherwise it is set before recursing because
						// the child's prefix chain is computed inside that call.
						if (child.ParentShortcutsProvider == null)
						{
							child.ParentShortcutsProvider = shortcutsProvider;
						}
						RegisterProvider(child, true);
					}
				}
			}
			shortcutsProvider.ShortcutsRegisterEnd();
		}

		/// <summary>
		/// Prefixes are prepended while walking up, skipping empty ones: child "b", parent "a",
		/// grandparent "" gives "a_b".
		/// </summary>
		public string GetShortcutName(IShortcutProvider shortcutsProvider)
		{
			if (shortcutsProvider == null)
			{
				return "";
			}
			var provider = shortcutsProvider as IShortcutProvider;
			string res = provider.ShortcutPrefix;
			while ((provider = provider.ParentShortcutsProvider) != null)
			{
				if (!string.IsNullOrEmpty(provider.ShortcutPrefix))
				{
					res = string.IsNullOrEmpty(res) ? provider.ShortcutPrefix :
						string.Format("{0}{1}{2}", provider.ShortcutPrefix, Seperator, res);
				}
			}
			return res;
		}

		private List<ICommand> GetCommandsListByShortcutName(string shortcutName, bool create)
		{
			List<ICommand> res = null;
			lock (_assignedShortcuts)
			{
				if (_assignedShortcuts.ContainsKey(shortcutName))
				{
					res = _assignedShortcuts[shortcutName];
				}
				else if (create)
				{
					res = new List<ICommand>();
					_assignedShortcuts.Add(shortcutName, res);
				}
			}
			return res;
		}

		private void ShortcutHandler(object sender, ShortcutEventArgs e)
		{
			RunShortcut(e.ShortcutName, new CommandState()
			{
				SenderName = e.SenderName,
				Value = e.Value,
				CreatedByDelegate = e.CreatedByDelegate
			});
		}

		private void RunShortcut(string shortcutName, ICommandState commandState)
		{
			if (!_assignedShortcuts.ContainsKey(shortcutName))
			{
				return;
			}
			foreach (var command in _assignedShortcuts[shortcutName])
			{
				if (command.CommandHandler != null)
				{
					command.CommandHandler(commandState);
				}
			}
		}

		public void AttachHandler(string shortcutName, CommandHandler handler)
		{
			GetCommandsListByShortcutName(shortcutName, true);
		}

		public void PerformCommand(IShortcutProvider shortcutsProvider, string command, ICommandState state)
		{
			string shortcutName = GetShortcutName(shortcutsProvider);
			// Adds "_" only if neither side supplies one: "a"+"run" and "a_"+"run" both give
			// "a_run".
			shortcutName = shortcutName + (!shortcutName.EndsWith("_") && !command.StartsWith("_") ? "_" : "") + command;
			_shortcuts.TriggerShortcut(shortcutName, new ShortcutEventArgs()
			{
				SenderName = state.SenderName,
				ShortcutName = state.CommandName,
				Key = (Key)state.Key,
				CreatedByDelegate = state.CreatedByDelegate,
				Delegated = state.Delegated,
				Value = state.Value
			});
		}

		public void PerformCommand(string shortcutName, ICommandState state)
		{
			if (state == null)
			{
				return;
			}
			// Only a CommandState with Propogate false runs the local handlers directly; any other
			// state goes through the Shortcuts component.
			var session = state as CommandState;
			if (session is CommandState && !session.Propogate)
			{
				RunShortcut(shortcutName, state);
				return;
			}
			_shortcuts.TriggerShortcut(shortcutName, new ShortcutEventArgs()
				{
					SenderName = state.SenderName,
					ShortcutName = state.CommandName,
					Key = (Key)state.Key,
					Delegated = state.Delegated,
					Value = state.Value
				});
		}

		public void TriggerCommand(IShortcutProvider shortcutProvider, string commandName, object value, bool macro = false)
		{
			// True when the provider lacks IPreviewModeSupport, is null, or is not in preview
			// mode; combined with macro below, so the final flag needs both.
			bool previewMode = !(shortcutProvider is IPreviewModeSupport) ||
				!(shortcutProvider as IPreviewModeSupport).PreviewMode;
			// Names built from a provider are lowercased; a bare commandName is used exactly as
			// given.
			string name = shortcutProvider == null ? commandName :
				string.Format("{0}_{1}", GetShortcutName(shortcutProvider), commandName).ToLower();
			// A passed ShortcutEventArgs is reused, and its ShortcutName is overwritten with the
			// built name.
			if (value is ShortcutEventArgs)
			{
				(value as ShortcutEventArgs).ShortcutName = name;
			}
			_shortcuts.TriggerShortcut(name,
				value is ShortcutEventArgs ? value as ShortcutEventArgs :
				new ShortcutEventArgs(name, value),
				ShortcutProcessing.Delegate,
				previewMode & macro);
		}

		public void TriggerCommand(string commandName, object value, bool macro = false)
		{
			TriggerCommand(null, commandName, value, macro);
		}

		public void SentToMacros(IShortcutProvider shortcutProvider, string commandName, object value)
		{
			string name = shortcutProvider == null ? commandName :
				string.Format("{0}_{1}", GetShortcutName(shortcutProvider), commandName).ToLower();
			if (value is ShortcutEventArgs)
			{
				(value as ShortcutEventArgs).ShortcutName = name;
			}
			_shortcuts.SendShortcutToMacro(name,
				value is ShortcutEventArgs ? value as ShortcutEventArgs :
				new ShortcutEventArgs(name, value));
		}

		public void UpdateState(IShortcutProvider shortcutProvider, string commandName, object value)
		{
			string name = shortcutProvider == null ? commandName :
				string.Format("{0}_{1}", GetShortcutName(shortcutProvider), commandName).ToLower();
			// Sends state to the Shortcuts component; SetState below instead delivers state to
			// this service's registered commands.
			_shortcuts.SetState(name, value);
		}

		public void UpdateState(string commandName, object value)
		{
			UpdateState(null, commandName, value);
		}

		/// <summary>
		/// Unknown names are ignored, and only commands with a StateHandler receive the state.
		/// </summary>
		public void SetState(string shortcutName, ICommandState state)
		{
			if (!_assignedShortcuts.ContainsKey(shortcutName))
			{
				return;
			}
			foreach (var command in _assignedShortcuts[shortcutName])
			{
				if (command.StateHandler != null)
				{
					command.StateHandler(state);
				}
			}
		}
	}
}

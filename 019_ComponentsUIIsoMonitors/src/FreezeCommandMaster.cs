/*
 * Keeps a frozen flag for each input and exposes three bindable commands that freeze, unfreeze or
 * toggle one input by its index. Each command pads the shared list with false up to the requested
 * index, replaces that entry, then builds an XML switcher update listing the state of every input
 * and sends it to the output command server given at construction. After handling a parameter,
 * each command raises PropertyChanged for Frozen_State_Collection so bound indicators read the
 * list again. The master creates the list, and the commands reach it through their parent
 * reference.
 */
using FrameWork.Communication3.CLR;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace Components.UI.IsoMonitors
{
    public class FreezeCommandMaster : INotifyPropertyChanged
    {
        /// <summary>
        /// The index is the input number. The commands only pad this list and replace entries, so
        /// it never shrinks.
        /// </summary>
        private ObservableCollection<bool> m_frozen_list;

        /// <summary>
        /// The setter discards any assigned value, so only the constructors create the list.
        /// </summary>
        public ObservableCollection<bool> Frozen_State_Collection { get { return m_frozen_list; } set { } }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        public Freeze_Input_Command FreezeInputCommand { get; set; }
        public Live_Input_Command LiveInputCommand { get; set; }
        public Toggle_Freeze_Live_Input_Command Toggle_Freeze_Live_Input { get; set; }

        /// <summary>
        /// Works like the other constructor, but passes an empty string to every command as the
        /// output command server.
        /// </summary>
        public FreezeCommandMaster()
        {
            FreezeInputCommand = new Freeze_Input_Command(this, "");
            LiveInputCommand = new Live_Input_Command(this, "");
            Toggle_Freeze_Live_Input = new Toggle_Freeze_Live_Input_Command(this, "");

            m_frozen_list = new ObservableCollection<bool>();
        }

        /// <summary>
        /// Each command stores OutputCommandServer and uses it as the destination of every Xml
        /// send.
        /// </summary>
        public FreezeCommandMaster(string OutputCommandServer)
        {
            FreezeInputCommand = new Freeze_Input_Command(this, OutputCommandServer);
            LiveInputCommand = new Live_Input_Command(this, OutputCommandServer);
            Toggle_Freeze_Live_Input = new Toggle_Freeze_Live_Input_Command(this, OutputCommandServer);

            m_frozen_list = new ObservableCollection<bool>();
        }

        /// <summary>
        /// Freezes one input, and sends nothing when that input is already frozen.
        /// </summary>
        public class Freeze_Input_Command : ICommand
        {
            private string m_output_command_server;
            private FreezeCommandMaster m_parent;

            public event EventHandler CanExecuteChanged;

            void changed(object sender, EventArgs e)
            {
            }
            public bool CanExecute(object parameter)
            {
                return true;
            }

            /// <summary>
            /// Expects the input number as a string such as "2". A null, empty or non-string
            /// parameter is ignored, and non-numeric text makes Convert.ToInt32 throw.
            /// </summary>
            public void Execute(object parameter)
            {
                // Get parameters
                string input_string = parameter as String;

                if (!String.IsNullOrEmpty(input_string))
                {
                    int global_input = System.Convert.ToInt32(input_string);

                    while (global_input >= m_parent.m_frozen_list.Count) m_parent.m_frozen_list.Add(false); // ensure collection is large enough

                    // Example: with the list [false,true] and parameter "3", the list is padded to
                    // four entries, index 3 becomes true, and the XML carries four physical_input
                    // elements numbered 0 to 3.
                    if (m_parent.m_frozen_list[global_input] == false)
                    {
                        // If input was not frozen, freeze it and update XML string to freeze command.
                        m_parent.m_frozen_list.RemoveAt(global_input);
                        Boolean new_val = true;
                        // Removing and then inserting, instead of assigning through the indexer,
                        // makes the ObservableCollection raise a remove notification and then an
                        // add notification for that slot.
                        m_parent.m_frozen_list.Insert(global_input, new_val);

                        // Serialize xml command, build XML command with the frozen state of every input.
                        String xml_command = "<switcher_update><inputs>";
                        for (int index = 0; index < m_parent.m_frozen_list.Count; index++)
                        {
                            // bool.ToString gives "True" or "False", so ToLower writes true or
                            // false into the frozen attribute.
                            xml_command += "<physical_input physical_input_number=\"" + index + "\" frozen=\"" + m_parent.m_frozen_list[index].ToString().ToLower() + "\"/>";
                        }
                        xml_command += "</inputs></switcher_update>";

                        Xml NewCommand = new Xml(xml_command);
                        // Every send carries the whole list, not just the input that changed.
                        NewCommand.Send(m_output_command_server);
                    }

                    // Fire Property Changed for sync between dealyed button and frozen indicator.
                    m_parent.NotifyPropertyChanged("Frozen_State_Collection");
                }
            }

            public Freeze_Input_Command(FreezeCommandMaster parent, string OutputCommandServer)
            {
                // Attaches a handler that does nothing. CanExecute always returns true, so a bound
                // control never disables the command.
                CanExecuteChanged = new EventHandler(changed);
                m_output_command_server = OutputCommandServer;
                m_parent = parent;
            }
        }

        /// <summary>
        /// Mirrors the freeze command: it clears the flag of one input and sends only when that
        /// flag was set.
        /// </summary>
        public class Live_Input_Command : ICommand
        {
            private string m_output_command_server;
            private FreezeCommandMaster m_parent;
            /// <summary>
            /// Static, so it is shared across all masters and holds the most recently constructed
            /// instance, which GetLiveInputCommandInstance returns.
            /// </summary>
            private static Live_Input_Command this_instance;

            public event EventHandler CanExecuteChanged;

            void changed(object sender, EventArgs e)
            {
            }
            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                // Get parameters
                string input_string = parameter as String;

                if (!String.IsNullOrEmpty(input_string))
                {
                    int global_input = System.Convert.ToInt32(input_string);

                    while (global_input >= m_parent.m_frozen_list.Count) m_parent.m_frozen_list.Add(false); // ensure collection is large enough

                    // An index that was just created by padding is false, so here it only grows
                    // the list and sends nothing.
                    if (m_parent.m_frozen_list[global_input] == true)
                    {
                        // If input was frozen, unfreeze it and update XML string to unfreeze command.

                        this.m_parent.m_frozen_list.RemoveAt(global_input);
                        Boolean new_val = false;
                        m_parent.m_frozen_list.Insert(global_input, new_val);

                        // Serialize xml command
                        // build XMl command
                        String xml_command = "<switcher_update><inputs>";
                        for (int index = 0; index < m_parent.m_frozen_list.Count; index++)
                        {
                            xml_command += "<physical_input physical_input_number=\"" + index + "\" frozen=\"" + m_parent.m_frozen_list[index].ToString().ToLower() + "\"/>";
                        }
                        xml_command += "</inputs></switcher_update>";

                        Xml NewCommand = new Xml(xml_command);
                        NewCommand.Send(m_output_command_server);

                    }
                    // Fire Property Changed for sync between dealyed button and frozen indicator.
                    m_parent.NotifyPropertyChanged("Frozen_State_Collection");
                }
            }

            public Live_Input_Command(FreezeCommandMaster parent, string OutputCommandServer)
            {
                this_instance = this;
                CanExecuteChanged = new EventHandler(changed);
                m_output_command_server = OutputCommandServer;
                m_parent = parent;
            }

            public static Live_Input_Command GetLiveInputCommandInstance()
            {
                return this_instance;
            }
        }

        /// <summary>
        /// Flips the flag of one input and always sends the full update, so an input created by
        /// padding becomes frozen at once.
        /// </summary>
        public class Toggle_Freeze_Live_Input_Command : ICommand
        {
            private string m_output_command_server;
            private FreezeCommandMaster m_parent;
            /// <summary>
            /// Records the most recently constructed toggle command. Its accessor is named
            /// GetLiveInputCommandInstance, but it returns this toggle instance.
            /// </summary>
            private static Toggle_Freeze_Live_Input_Command this_instance;

            public event EventHandler CanExecuteChanged;

            void changed(object sender, EventArgs e)
            {
            }
            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                // Get parameters
                int global_input = -1;

                // Accepts either a numeric string or a boxed int. Any other type fails the cast to
                // int.
                if (parameter.GetType() == typeof(string))
                {
                    string input_string = parameter as String;
                    global_input = System.Convert.ToInt32(input_string);
                }
                else
                {
                    global_input = (int)parameter;
                }


                while (global_input >= m_parent.m_frozen_list.Count) m_parent.m_frozen_list.Add(false); // ensure collection is large enough

                // Example: with an empty list and parameter 1, the list becomes [false,false],
                // then index 1 flips to true and the XML lists inputs 0 and 1.
                bool new_val = !m_parent.m_frozen_list[global_input];

                this.m_parent.m_frozen_list.RemoveAt(global_input);
                m_parent.m_frozen_list.Insert(global_input, new_val);

                // Serialize xml command
                // build XMl command
                String xml_command = "<switcher_update><inputs>";
                for (int index = 0; index < m_parent.m_frozen_list.Count; index++)
                {
                    xml_command += "<physical_input physical_input_number=\"" + index + "\" frozen=\"" + m_parent.m_frozen_list[index].ToString().ToLower() + "\"/>";
                }
                xml_command += "</inputs></switcher_update>";

                Xml NewCommand = new Xml(xml_command);
                NewCommand.Send(m_output_command_server);

                // Fire Property Changed for sync between dealyed button and frozen indicator.
                m_parent.NotifyPropertyChanged("Frozen_State_Collection");
            }

            public Toggle_Freeze_Live_Input_Command(FreezeCommandMaster parent, string OutputCommandServer)
            {
                this_instance = this;
                CanExecuteChanged = new EventHandler(changed);
                m_output_command_server = OutputCommandServer;
                m_parent = parent;
            }

            public static Toggle_Freeze_Live_Input_Command GetLiveInputCommandInstance()
            {
                return this_instance;
            }
        }
    }
}

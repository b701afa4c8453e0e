/*
 * Holds the name, memo and output-or-receive type of an NDI group being edited in a dialog, and
 * notifies bound views when the name or memo changes. The type is fixed at construction and
 * selects the localized dialog title; Clone builds a copy through the three-argument constructor.
 */
namespace PrisaDex.NdiGroupEditor
{
    using Framework.UI.Localization;

    public class GroupModel : BaseModel
    {
        private string _Memo = string.Empty;
		public string Memo
		{
			set 
			{
				// Skipping equal values keeps listeners from seeing a change that did not happen.
				if ( value == this._Memo )
				{
					return;
				}

				this._Memo = value;

                this.NotifyPropertyChanged( nameof( this.Memo ) );
			}
			get 
			{
				return this._Memo;
			}
		}

        protected GroupType _GroupType = GroupType.Output;

        private string _Name = string.Empty;
        public string Name
        {
            set
            {
                // Commas are stripped before comparing, so "a,b" is stored as "ab"; a null name
                // throws here.
                value = value.Replace( ",", "" );

                if ( value == this._Name )
                {
                    return;
                }

                this._Name = value;

                this.NotifyPropertyChanged( nameof( this.Name ) );
            }
            get
            {
                return this._Name;
            }
        }

        public bool HasEditableName
        {
            get
            {
                // Only the exact, case-sensitive name "Public" is treated as not editable.
                return this.Name != "Public";
            }
        }

        public GroupType GroupType
        {
            get
            {
                return this._GroupType;
            }
        }

        public override string DialogTitle
        {
            get
            {
                if ( this.GroupType == GroupType.Output )
                {
                    return LocalizedString.GetStringResource( "ConfigureNDIOutputGroup" );
                }
                return LocalizedString.GetStringResource( "ConfigureNDIReceiveGroup" );
            }
        }

        public GroupModel(GroupType groupType)
        {
            this._GroupType = groupType;
        }

        public GroupModel(string name, string memo , GroupType groupType)
        {
            // Assigning through the setters means constructor input is also comma-stripped.
            this.Name = name;
            this.Memo = memo;
            this._GroupType = groupType;
        }

        public override object Clone()
        {
            return new GroupModel( this.Name , this.Memo , this.GroupType );
        }
    }
}

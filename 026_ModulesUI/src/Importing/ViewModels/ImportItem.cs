/*
 * View-model item for the importing screen: it adds selection, editing, visibility and image state
 * to an import configuration and keeps its ID unique among items. A static list shared by all
 * instances records every ID that GenerateUniqueID hands out or that UpdateUniqueIdCollection
 * registers. The constructor generates a fresh ID or takes the one given. For the sentinel value
 * that Create passes, it leaves ID for Load to fill from the XML element.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Xml.Linq;

namespace Modules.UI.Importing.ViewModels
{
    /// <summary>
    /// Represents an item of Multimedia that can be displayed in the importing software
    /// </summary>
    public sealed class ImportItem : ImportItemConfiguration
    {
        /// <summary>
        /// The list is private, and this class only ever adds to it, so a recorded ID stays
        /// reserved for every later item.
        /// </summary>
        private static List<Guid> UniqueIdCollection = new List<Guid>();

        #region IsSelected
        public bool IsSelected
        {
            get { return (bool)GetPropertyValue("IsSelected"); }
            set { SetPropertyValue("IsSelected", value); }
        }
        #endregion IsSelected

        #region IsProcessing
        public bool IsProcessing
        {
            get { return (bool)GetPropertyValue("IsProcessing"); }
            set { SetPropertyValue("IsProcessing", value); }
        }
        #endregion IsProcessing

        #region IsTopbarVisible
        public bool IsTopbarVisible
        {
            get { return (bool)GetPropertyValue("IsTopbarVisible"); }
            set { SetPropertyValue("IsTopbarVisible", value); }
        }
        #endregion IsTopbarVisible

        #region IsBottombarVisible
        public bool IsBottombarVisible
        {
            get { return (bool)GetPropertyValue("IsBottombarVisible"); }
            set { SetPropertyValue("IsBottombarVisible", value); }
        }
        #endregion IsBottombarVisible

        #region IsTitleFieldSelected
        public bool IsTitleFieldSelected
        {
            get { return (bool)GetPropertyValue("IsTitleFieldSelected"); }
            set { SetPropertyValue("IsTitleFieldSelected", value); }
        }
        #endregion IsTitleFieldSelected

        #region IsTitleFieldInEdit
        public bool IsTitleFieldInEdit
        {
            get { return (bool)GetPropertyValue("IsTitleFieldInEdit"); }
            set { SetPropertyValue("IsTitleFieldInEdit", value); }
        }
        #endregion IsTitleFieldInEdit

        #region IsCommentFieldSelected
        public bool IsCommentFieldSelected
        {
            get { return (bool)GetPropertyValue("IsCommentFieldSelected"); }
            set { SetPropertyValue("IsCommentFieldSelected", value); }
        }
        #endregion IsCommentFieldSelected

        #region IsCommentFieldInEdit
        public bool IsCommentFieldInEdit
        {
            get { return (bool)GetPropertyValue("IsCommentFieldInEdit"); }
            set { SetPropertyValue("IsCommentFieldInEdit", value); }
        }
        #endregion IsCommentFieldInEdit

        public ImageSource Thumbnail
        {
            get { return (ImageSource)GetPropertyValue("Thumbnail"); }
            set { SetPropertyValue("Thumbnail", value); }
        }

        public ImageSource CurrentFrame
        {
            get { return (ImageSource)GetPropertyValue("CurrentFrame"); }
            set { SetPropertyValue("CurrentFrame", value); }
        }

        static ImportItem()
        {
        }

        /// <summary>
        /// Every flag is assigned first, so each bool getter, which casts the stored value, has a
        /// value to read.
        /// </summary>
        public ImportItem(Guid id = new Guid())
        {
            IsSelected = false;
            IsProcessing = false;
            IsTopbarVisible = false;
            IsBottombarVisible = false;
            IsTitleFieldInEdit = false;
            IsTitleFieldSelected = false;
            IsCommentFieldInEdit = false;
            IsCommentFieldSelected = false;

            // The default empty id generates a new one. The sentinel passed by Create leaves ID
            // untouched. Any other id is assigned as given and is not added to the shared list.
            if (id == Guid.Empty)
                ID = GenerateUniqueID();
            else if ( id != new Guid("00000000-0000-0000-0000-000000000001") )
                ID = id;
        }

        /// <summary>
        /// Generates a unique import id for this item
        /// </summary>
        /// <returns>The unique <see cref="Guid"/> generated for this item</returns>
        public Guid GenerateUniqueID()
        {
            // Keeps the current ID if it is set and not already taken. An empty ID, or one already
            // taken, is replaced by fresh Guids until a free value is found, and that value is
            // recorded.
            Guid auxRes = ID;
            Guid res = auxRes == Guid.Empty ?
                    Guid.NewGuid() :
                    auxRes;

            // The check and the add happen under one lock, so two callers cannot record the same
            // value.
            lock (SyncContext)
            {
                while (UniqueIdCollection.Contains(res))
                    res = Guid.NewGuid();

                UniqueIdCollection.Add(res);
            }

            return res;
        }

        /// <summary>
        /// Registers the IDs of existing items so that later generated IDs avoid them. IDs already
        /// in the list are skipped, so no duplicate is stored.
        /// </summary>
        internal static void UpdateUniqueIdCollection(IEnumerable<ImportItem> items)
        {
            foreach (var item in items)
            {
                if (!UniqueIdCollection.Contains((Guid)item.GetPropertyValue("ID")))
                    UniqueIdCollection.Add((Guid)item.GetPropertyValue("ID"));
            }
        }

        public static ImportItem Create(XElement element)
        {
            // The sentinel stops the constructor from generating an ID, so the ID comes from the
            // element through Load.
            ImportItem res = new ImportItem(new Guid("00000000-0000-0000-0000-000000000001"));
            res.Load(element);
            return res;
        }
    }
}

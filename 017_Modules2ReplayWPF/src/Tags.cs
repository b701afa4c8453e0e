/*
 * Holds named lists of tags and stores them on disk. Tags is an observable collection of TagItem
 * that starts with one hundred empty slots. It keeps HasMoreThan10Tags current by watching the
 * Name of each item it holds. A whole set of lists is saved as one CSV row per list through
 * CsvFileWriter to each session drive, and read back by the CSV overload of LoadFromDisk. The
 * other overload reads one list from show state XML. TAGIDConverter formats a tag ID for display.
 */
using System;
using System.Collections.Generic;

using System.Xml.Linq;

using Components.UI.Config;

using Components.UI.Controls;
using System.Collections.ObjectModel;
using System.IO;
using Stream = System.IO.Stream;
using Microsoft.VisualBasic.FileIO;
using System.Text;

/// <summary>
/// The namespace for the replay related classes.
/// </summary>
namespace Modules2.Replay.WPF
{
  public partial class Tags : SerializableCollection<TagItem>
  {
    private const string TAG_LIST_CSV = "TagsList.csv";

    private string m_Name;
    private int m_ID;
    private bool m_HasMoreThan10Tags;

    /// <summary>
    /// MaxTags is how many empty slots the constructors create; NO_TAGS_ROW is the first index past
    /// the first ten.
    /// </summary>
    public static readonly int
      MaxTags = 100,
      NO_TAGS_ROW = 10;

    #region properties

    public string Name
    {
      get { return m_Name; }
      set
      {
        if (m_Name != value)
        {
          m_Name = value;
          OnPropertyChanged("Name");
        }
      }
    }


    public int ID
    {
      get { return m_ID; }
      set
      {
        if (m_ID != value)
        {
          m_ID = value;
          OnPropertyChanged("ID");
        }
      }
    }

    public bool HasMoreThan10Tags
    {
      get { return m_HasMoreThan10Tags; }
      set
      {
        if (m_HasMoreThan10Tags == value)
        {
          return;
        }

        m_HasMoreThan10Tags = value;
        OnPropertyChanged("HasMoreThan10Tags");
      }
    }

    #endregion

    #region overrides

    /// <summary>
    /// Unsubscribes every item so removed items stop reaching OnTagItemChanged.
    /// </summary>
    protected override void ClearItems()
    {
      foreach (TagItem item in this)
      {
        item.PropertyChanged -= OnTagItemChanged;
      }
      base.ClearItems();
    }

    protected override void InsertItem(int index, TagItem item)
    {
      item.PropertyChanged += OnTagItemChanged;
      // A named item at index 10 or later sets the flag; nothing here clears it, that is left to
      // OnTagItemChanged.
      if (index >= NO_TAGS_ROW && item != null && !string.IsNullOrEmpty(item.Name))
      {
        HasMoreThan10Tags = true;
      }
      base.InsertItem(index, item);
    }

    protected override void SetItem(int index, TagItem item)
    {
      // Handlers are swapped only when a different item fills the slot, so setting the same item
      // again does not subscribe it twice.
      if (this[index] != item)
      {
        if (this[index] != null)
        {
          this[index].PropertyChanged -= OnTagItemChanged;
        }
        if (item != null)
        {
          item.PropertyChanged += OnTagItemChanged;
        }
      }
      if (index >= NO_TAGS_ROW && item != null && !string.IsNullOrEmpty(item.Name))
      {
        HasMoreThan10Tags = true;
      }
      base.SetItem(index, item);
    }

    #endregion

    private void OnTagItemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      var item = sender as TagItem;
      // If it's not a valid sender, or the change is not to the Name property of a TagItem, then ignore it.
      if (item == null || e.PropertyName != "Name")
      {
        return;
      }
      // Only renames at index 10 or later recount. The scan sets the flag to true and returns at
      // the first name that is not empty. Each empty name sets it to false, so the flag ends false
      // only when every slot from 10 up is empty. A null name is not equal to the empty string, so
      // it counts as named.
      if (IndexOf(item) >= NO_TAGS_ROW)
      {
        for (int i = NO_TAGS_ROW; i < Count; i++)
        {
          if (this[i].Name != string.Empty)
          {
            HasMoreThan10Tags = true;
            return;
          }
          HasMoreThan10Tags = false;

        }
      }
    }

    /// <summary>
    /// With no show, this instance cannot save, and the CSV overload of LoadFromDisk is the only
    /// load it can use.
    /// </summary>
    public Tags(string name, int id)
    {
      m_Name = name;
      m_ID = id;

      for (int i = 0; i < MaxTags; ++i)
      {
        Add(new TagItem(string.Empty, i));
      }
    }

    public Tags(string name, int id,
      Components.UI.Config.Config2.Show show,
      string serialize_id)
    {
      m_Name = name;
      m_ID = id;

      m_show = show;
      m_serialize_id = serialize_id;
      for (int i = 0; i < MaxTags; ++i)
      {
        Add(new TagItem(string.Empty, i));
      }
    }

    #region serialisation

    [System.NonSerialized]
    private Components.UI.Config.Config2.Show m_show = null;
    [System.NonSerialized]
    private string m_serialize_id = null;

    /// <summary>
    /// Writes every list in tagCollection, not just this one, to TagsList.csv on each drive.
    /// Modified is cleared even when there is no show. A failure on one drive is swallowed, so the
    /// other drives are still written.
    /// </summary>
    public void SaveToDisk(ObservableCollection<Tags> tagCollection)
    {
      Modified = false;

      if (m_show == null)
      {
        return;
      }

      for (int i = 0; i < m_show.DriveCount; i++)
      {
        try
        {
          string sessionPath = m_show.GetSessionPathOnDrive(i);
          if (string.IsNullOrEmpty(sessionPath))
          {
            continue;
          }

          using (CsvFileWriter writer = new CsvFileWriter(Path.Combine(sessionPath, TAG_LIST_CSV)))
          {
            foreach (Tags currentTags in tagCollection)
            {
              writer.WriteTags(currentTags);
            }
          }
        }
        catch
        {

        }
      }
    }

    public void RemoveFromDisk()
    {
      if (m_show == null)
      {
        return;
      }

      m_show.RemoveState(m_serialize_id);
    }

    public bool LoadFromDisk(
      Components.UI.Config.Config2.Show show,
      string serialize_id)
    {
      // Works only on an instance that already has a show, then replaces it. The list is cleared
      // and rebuilt with one item per tag element, so its count follows the XML rather than
      // MaxTags.
      if (m_show == null)
      {
        return false;
      }

      m_show = show;
      m_serialize_id = serialize_id;

      XElement xml = show.LoadState(serialize_id);
      if (xml == null)
      {
        return false;
      }

      m_Name = (string) xml.Attribute("name");
      this.Clear();
      {
        int i = 0;
        foreach (XElement elt in xml.Elements("tag"))
        {
          this.Add(TagItem.Load(show, elt, i++));
        }
      }

      return true;
    }

    public bool LoadFromDisk(Components.UI.Config.Config2.Show show, ObservableCollection<Tags> tagCollection)
    {

      // Runs only on an instance without a show and then takes the given one, so a second call
      // returns false. The first drive whose session path holds TagsList.csv is read.
      if (m_show != null)
      {
        return false;
      }

      m_show = show;

      string csv = string.Empty;
      bool fileExists = false;
      {
        for (int i = 0; i < m_show.DriveCount; i++)
        {
          string sessionPath = m_show.GetSessionPathOnDrive(i);
          if (!string.IsNullOrEmpty(sessionPath))
          {
            fileExists = File.Exists(Path.Combine(sessionPath, TAG_LIST_CSV));
            if (fileExists)
            {
              csv = Path.Combine(sessionPath, TAG_LIST_CSV);
              break;
            }
          }
        }
      }

      if (fileExists && !string.IsNullOrEmpty(csv))
      {
        try
        {
          using (var parser = new TextFieldParser(csv))
          {
            parser.TextFieldType = FieldType.Delimited;

            parser.CommentTokens = new string[] { "#" };
            parser.Delimiters = new string[] { "," };

            // Each list takes the next row. Field 0 becomes its name and fields 1 to Count become
            // its tag names; a row starting "Set A,goal,,foul" names the list Set A and its first
            // tags goal, empty and foul. If the rows run out first, the result is false and
            // earlier lists are already changed. A row shorter than Count + 1 fields throws, and
            // the catch returns false. Extra rows start again at the first list.
            while (!parser.EndOfData)
            {
              foreach (Tags listNode in tagCollection)
              {
                string[] tagsArr = parser.ReadFields();

                if (tagsArr == null)
                {
                  return false;
                }

                listNode.Name = tagsArr[0];
                for (int i = 0; i < listNode.Count; i++)
                {
                  listNode[i].Name = tagsArr[i + 1];
                }
              }
            }

            return true;
          }
        }
        catch { }
      }
      return false;


    }

    #endregion

  }



  public class TagItem : ObservableObject
  {
    private string m_Name = string.Empty;
    private int m_ID = -1;

    #region properties

    public string Name
    {
      get { return m_Name; }
      set
      {
        if (m_Name != value)
        {
          m_Name = value;
          OnPropertyChanged("Name");
        }
      }
    }

    public int ID { get { return m_ID; } }

    #endregion

    private TagItem()
    {

    }

    public TagItem(string name, int id)
    {
      m_Name = name;
      m_ID = id;
    }

    #region serialisation

    public void Save(Components.UI.Config.Config2.Show show, XElement taglist_elt)
    {
      taglist_elt.SetAttributeValue("name", m_Name);
    }

    /// <summary>
    /// The name is null when the attribute is missing; the show argument is not read.
    /// </summary>
    public static TagItem Load(Components.UI.Config.Config2.Show show, XElement tag_elt, int id)
    {
      return new TagItem()
      {
        m_Name = (string)tag_elt.Attribute("name"),
        m_ID = id
      };
    }
    #endregion
  }

  public class CsvFileWriter : StreamWriter
  {
    public CsvFileWriter(Stream stream)
      : base(stream)
    {
    }

    public CsvFileWriter(string filename)
      : base(filename)
    {
    }

    /// <summary>
    /// A field holding a quote or comma is quoted with its inner quotes doubled, so a,"b" becomes
    /// "a,""b""". One hundred tags give 101 fields, the layout LoadFromDisk reads.
    /// </summary>
    public void WriteTags(Tags currentTags)
    {
      StringBuilder line = new StringBuilder();
      bool header = true;
      {
        #region Add List Name
        String text = currentTags.Name;
        if (text != null && text.IndexOfAny(new char[] { '"', ',' }) != -1)
        {
          line.AppendFormat("\"{0}\"", text.Replace("\"", "\"\""));
        }
        else
        {
          line.Append(text);
        }
        line.Append(',');
        #endregion

        foreach (TagItem currentTag in currentTags)
        {
          #region Add Tag
          String tagStr = currentTag.Name;
          // The list name already ends with a comma, so only tags after the first need a
          // separator.
          if (!header)
          {
            line.Append(',');
          }

          if (tagStr.IndexOfAny(new char[] { '"', ',' }) != -1)
          {
            line.AppendFormat("\"{0}\"", tagStr.Replace("\"", "\"\""));
          }
          else
          {
            line.Append(tagStr);
          }
          header = false;
          #endregion
        }
      }

      // The row is written as it stands, so braces in names are kept as they are.
      WriteLine(line.ToString());
    }
  }


  [System.Windows.Data.ValueConversion(typeof(int), typeof(string))]
  public class TAGIDConverter : System.Windows.Data.IMultiValueConverter
  {
    /// <summary>
    /// values[1] set pads to at least two digits, so 7 becomes 07 and 123 stays 123; cleared gives
    /// 7.
    /// </summary>
    public object Convert(object[] values, Type targetType, object parameter,
                          System.Globalization.CultureInfo culture)
    {
      int v = (int)values[0];
      if ((bool)values[1])
      {
        return string.Format("{0:D2}", v);
      }
      else
      {
        return string.Format("{0}", v);
      }
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                System.Globalization.CultureInfo culture)
    {
      throw new System.NotSupportedException();
    }
  }
}

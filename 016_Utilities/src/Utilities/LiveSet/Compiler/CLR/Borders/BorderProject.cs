/*
 * Holds a border project's file paths as XML attributes, together with three 1920 by 1080
 * premultiplied BGRA bitmaps for the underlay, matte and overlay layers. Each path setter ignores
 * a value equal to the one already held; otherwise it stores the value and raises PropertyChanged
 * with the property's name. Setting PSDFile also reads the file through ModuleImports and records
 * failure in m_error. The image properties expose the bitmaps read-only and stay out of the XML.
 * Disposal only sets the destructed flag.
 */
using Uninitialization;
using FrameWork.Bitmaps;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using DWORD = System.UInt32;
using System.ComponentModel;
using System.Windows.Media;
using System.Xml.Serialization;



namespace Utilities.LiveSet.Compiler.CLR.Borders
{
// ---------------------------------------------------------------------------

// the border project is a combination of project data
// and imagery for the live border project.
[Serializable]
public partial class BorderProject : INotifyPropertyChanged, IDisposable
{
    /// <summary>
    /// Set by Destroy or UnsafeDestroy, and checked there so that repeated disposal changes
    /// nothing.
    /// </summary>
    private bool m_destructed;
    /// <summary>
    /// True when the last PSDFile assignment could not be read.
    /// </summary>
    private bool m_error;
    private string m_psd_file;
    private string m_underlay_file;
    private string m_matte_file;
    private string m_overlay_file;
    private WriteableBitmap m_underlay_wbmp;
    private WriteableBitmap m_matte_wbmp;
    private WriteableBitmap m_overlay_wbmp;

    // -------------------------------------------------------------------------

    // file path members, info needed for paths and updates
    static unsafe BorderProject()
    {
        // String(sbyte*) reads up to the first zero byte of the native buffer and decodes it with
        // the platform's default ANSI code page.
        DefaultBorderFilename = new String((sbyte*)ModuleImports.borders_default_filename);
    }

    public static String DefaultBorderFilename;

    public BorderProject()
    {
        m_destructed = false;
        m_error = false;

        // Each bitmap is 1920 by 1080 at 96 DPI, premultiplied BGRA, with no palette. The size is
        // fixed here whatever PSD is later assigned.
        m_underlay_wbmp = new WriteableBitmap(1920,1080,96.0,96.0,PixelFormats.Pbgra32,null);
        m_matte_wbmp = new WriteableBitmap(1920,1080,96.0,96.0,PixelFormats.Pbgra32,null);
        m_overlay_wbmp = new WriteableBitmap(1920,1080,96.0,96.0,PixelFormats.Pbgra32,null);
    }

    void Destroy()
    {
        if(!m_destructed)
        {
            m_destructed=true;
        };
    }

    void UnsafeDestroy()
    {
        if(!m_destructed)
        {
            m_destructed=true;
        };
    }

    /// <summary>
    /// Reads the border's Photoshop file; false when it is missing or not a PSD. The stand-in engine
    /// doesn't decode the layers, so the underlay, matte and overlay images stay as they are.
    /// </summary>
    bool load_psd(String path)
    {
        return ModuleImports.PsdRead(path);
    }

    [XmlAttribute]
    public String PSDFile
    {
        get
        {
            return m_psd_file;
        }
        set
        {
            // Strings compare by value, so assigning the same path again neither rereads the file
            // nor raises the event. Null passes this test whenever a path is set, and is then
            // handed to load_psd.
            if(m_psd_file != value)
            {
                m_psd_file = value;

                // The read happens before the event is raised, so handlers already see m_error for
                // the new path.
                m_error = !load_psd(value);

                String name = "PSDFile";
                var eventArgs = new PropertyChangedEventArgs(name);
                raise_PropertyChanged(this, eventArgs);
            };
        }
    }
    [XmlAttribute]
    public String UnderlayFile
    {
        get
        {
            return m_underlay_file;
        }
        set
        {
            if(m_underlay_file != value)
            {
                m_underlay_file = value;
                String name = "UnderlayFile";
                var eventArgs = new PropertyChangedEventArgs(name);
                raise_PropertyChanged(this, eventArgs);
            };
        }
    }
    [XmlAttribute]
    public String MatteFile
    {
        get
        {
            return m_matte_file;
        }
        set
        {
            if(m_matte_file != value)
            {
                m_matte_file = value;
                String name = "MatteFile";
                var eventArgs = new PropertyChangedEventArgs(name);
                raise_PropertyChanged(this, eventArgs);
            };
        }
    }
    [XmlAttribute]
    public String OverlaylayFile
    {
        get
        {
            return m_overlay_file;
        }
        set
        {
            if(m_overlay_file != value)
            {
                m_overlay_file = value;
                // The event name follows the property's own spelling, so bindings to
                // OverlaylayFile are refreshed.
                String name = "OverlaylayFile";
                var eventArgs = new PropertyChangedEventArgs(name);
                raise_PropertyChanged(this, eventArgs);
            };
        }
    }

       /// <summary>
       /// These properties return BitmapSource, so callers can't write pixels without casting back
       /// to WriteableBitmap.
       /// </summary>
       [XmlIgnore]
    public BitmapSource UnderlayImage
    {
        get { return m_underlay_wbmp; }
    }

    [XmlIgnore]
    public BitmapSource MatteImage
    {
        get { return m_matte_wbmp; }
    }

    [XmlIgnore]
    public BitmapSource OverlayImage
    {
        get { return m_overlay_wbmp; }
    }



	public virtual event PropertyChangedEventHandler PropertyChanged;
	[SpecialName]
	protected virtual void raise_PropertyChanged(Object value0, PropertyChangedEventArgs value1)
    {
		// The handler is copied into a local first, so a subscriber removed on another thread
		// between the null check and the call can't cause a null reference.
		PropertyChangedEventHandler handler1 = this.PropertyChanged;
		if (handler1 != null)
			handler1(value0, value1);
	}



    /// <summary>
    /// Raises PropertyChanged for any name, including one that matches no property.
    /// </summary>
    public void OnPropertyChanged(string propName)
    {
        var eventArgs = new PropertyChangedEventArgs(propName);
        raise_PropertyChanged(this, eventArgs);
    }


    // -----------------------------------------------------------
    public void Update()
    {
    }

    /// <summary>
    /// Both branches only set m_destructed; the bitmaps are left to the garbage collector.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
            Destroy();
        else
            UnsafeDestroy();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}}

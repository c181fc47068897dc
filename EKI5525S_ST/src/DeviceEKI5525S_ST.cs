/*
 * Describes one switch model by overriding base-class members with a fixed type code, name and
 * port counts, and supplies images embedded in the assembly. The tree node, icon, pin picture and
 * picture box live in static fields, so all instances share one copy of each. The images and the
 * picture box are created on first request and reused afterwards.
 */
using ObdaTia;
using EKI5525S;
using System.Drawing;
using System.Windows.Forms;

namespace EKI5525S_ST
{
  public class DeviceEKI5525S_ST : DeviceEKI5525S
  {
    private static readonly ushort DEVICETYPE = 21779;
    private static readonly string DEVICETYPENAME = "EKI-5525S-ST";
    /// <summary>
    /// Built once when the class loads; every instance returns this same node object.
    /// </summary>
    private static TreeNode m_TypeNode = new TreeNode(DeviceEKI5525S_ST.DEVICETYPENAME);
    private static Bitmap m_NodeIcon;
    private static Bitmap m_PinPicture;
    private static PictureBox m_TypeForm;

    public override ushort DeviceType
    {
      get
      {
        return DeviceEKI5525S_ST.DEVICETYPE;
      }
    }

    public override string DeviceTypeName
    {
      get
      {
        return DeviceEKI5525S_ST.DEVICETYPENAME;
      }
    }

    public override ushort EthRealAmount
    {
      get
      {
        return 4;
      }
    }

    public override ushort EthPortAmount
    {
      get
      {
        return 1;
      }
    }

    public override ushort ComPortAmount
    {
      get
      {
        return 0;
      }
    }

    public override ushort FiberPortAmount
    {
      get
      {
        return 1;
      }
    }

    public override TreeNode TypeNode
    {
      get
      {
        return DeviceEKI5525S_ST.m_TypeNode;
      }
    }

    public override Bitmap NodeIcon
    {
      get
      {
        if (DeviceEKI5525S_ST.m_NodeIcon == null)
          DeviceEKI5525S_ST.m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico");
        return DeviceEKI5525S_ST.m_NodeIcon;
      }
    }

    public override Bitmap PinPicture
    {
      get
      {
        if (DeviceEKI5525S_ST.m_PinPicture == null)
          DeviceEKI5525S_ST.m_PinPicture = new Bitmap(this.GetType(), "images.PIN-OLD.JPG");
        return DeviceEKI5525S_ST.m_PinPicture;
      }
    }

    /// <summary>
    /// Each call gives a new instance, while the cached static resources stay shared.
    /// </summary>
    public override DeviceBase FactoryMethod()
    {
      return new DeviceEKI5525S_ST();
    }

    public override Control GetTypeForm()
    {
      // Only the first call builds the box; later calls return that same control.
      if (DeviceEKI5525S_ST.m_TypeForm == null)
      {
        DeviceEKI5525S_ST.m_TypeForm = new PictureBox();
        DeviceEKI5525S_ST.m_TypeForm.Image = (Image) new Bitmap(this.GetType(), "images.EKI5525S-ST.jpg");
        // Zoom fits the photo inside the box without distorting it, and the size limits keep each
        // side between 50 and 440 pixels.
        DeviceEKI5525S_ST.m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
        DeviceEKI5525S_ST.m_TypeForm.MaximumSize = new Size(440, 440);
        DeviceEKI5525S_ST.m_TypeForm.MinimumSize = new Size(50, 50);
      }
      return DeviceEKI5525S_ST.m_TypeForm;
    }
  }
}

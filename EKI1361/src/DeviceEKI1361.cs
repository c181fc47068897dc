/*
 * Defines a device type that inherits all behaviour from the EKI-1362 device and overrides only
 * its type code, name, port counts and images. The icon, pin picture and picture control are
 * created on first access and kept in static fields, so every instance of this type shares one
 * copy. FactoryMethod builds a new instance of this type.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObdaTia;

namespace EKI1361
{
  public class DeviceEKI1361 : EKI1362.DeviceEKI1362
  {
    private static readonly ushort DEVICETYPE = 4961;
    private static readonly string DEVICETYPENAME = "EKI-1361";
    /// <summary>
    /// Created once when the class loads; every instance returns this same node.
    /// </summary>
    private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
    private static Bitmap m_NodeIcon;
    private static Bitmap m_PinPicture;
    private static PictureBox m_TypeForm;

    public DeviceEKI1361() : base() {}

    #region overridden members

    public override UInt16 DeviceType { get { return DeviceEKI1361.DEVICETYPE; } }
    public override string DeviceTypeName { get { return DEVICETYPENAME; } }
    public override UInt16 EthRealAmount { get { return 2; } }
    public override UInt16 EthPortAmount { get { return 2; } }
    public override UInt16 ComPortAmount { get { return 1; } }

    public override TreeNode TypeNode { get { return m_TypeNode; } }
    public override Bitmap NodeIcon { 
      get {
        if(m_NodeIcon == null)
        {
          // Loads an embedded image resource, resolved against the runtime type's assembly and
          // namespace.
          m_NodeIcon = new Bitmap(GetType(), "images.EKI.ico");
        }
        return m_NodeIcon; 
      } 
    }
    public override Bitmap PinPicture { 
      get {
        if(m_PinPicture == null)
        {
          m_PinPicture = new Bitmap(GetType(), "images.PIN-NEW.JPG");
        }
        return m_PinPicture; 
      } 
    }

    public override DeviceBase FactoryMethod() { return new DeviceEKI1361(); }

    public override Control GetTypeForm()
    {
      if(m_TypeForm == null)
      {
        m_TypeForm = new System.Windows.Forms.PictureBox();
        m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1361.jpg");
        // Zoom keeps the picture's aspect ratio while the control stays between 50 and 440 pixels
        // square.
        m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
        m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
        m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
      }

      return m_TypeForm;
    }
    #endregion

  }
}

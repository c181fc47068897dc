/*
 * Defines the EKI-1222-CE gateway model by subclassing DeviceEKI1221BE and overriding its type
 * code, name and port counts. Tree node, icons and product picture are static, so every instance
 * shares one copy, and images are loaded lazily from embedded resources.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EKI1221BE;

namespace EKI1222CE
{
  public class DeviceEKI1222CE : DeviceEKI1221BE
  {
    private static readonly UInt16 DEVICETYPE = 0xC222;
    private static readonly String DEVICETYPENAME = "EKI-1222-CE";

    private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
    private static Bitmap m_NodeIcon = null;
    private static Bitmap m_PinPicture = null;
    private static PictureBox m_TypeForm = null;

    public DeviceEKI1222CE() : base() { }

    public override UInt16 DeviceType
    { get { return DEVICETYPE; } }
    public override string DeviceTypeName
    { get { return DEVICETYPENAME; } }
    public override UInt16 EthRealAmount
    { get { return 2; } }
    public override UInt16 EthPortAmount
    { get { return 2; } }
    public override UInt16 ComPortAmount
    { get { return 2; } }
    public override TreeNode TypeNode
    { get { return m_TypeNode; } }
    public override Bitmap NodeIcon
    { get { if (m_NodeIcon == null) { m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico"); } return m_NodeIcon; } }
    public override Bitmap PinPicture
    { get { if (m_PinPicture == null) { m_PinPicture = new Bitmap(this.GetType(), "images.PIN-OLD.JPG"); } return m_PinPicture; } }

    /// <summary>
    /// Returns a fresh instance rather than this one, so each caller gets its own device state.
    /// </summary>
    public override ObdaTia.DeviceBase FactoryMethod()
    {
      return new DeviceEKI1222CE();
    }
    public override Control GetTypeForm()
    {
      // One PictureBox serves every instance, so adding it to a new parent moves it from the old
      // one.
      if (m_TypeForm == null)
      {
        m_TypeForm = new PictureBox();
        m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1222CE.jpg"); ;
        // Zoom keeps the picture's aspect ratio while the control resizes between 50 and 440
        // pixels per side.
        m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
        m_TypeForm.MaximumSize = new Size(440, 440);
        m_TypeForm.MinimumSize = new Size(50, 50);
      }
      return m_TypeForm;
    }
  }
}

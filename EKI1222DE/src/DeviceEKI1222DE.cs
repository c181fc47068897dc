/*
 * Describes the EKI-1222-DE gateway model by overriding the inherited device members with fixed
 * values: type code, name, and two Ethernet and two COM ports. The tree node, icon, pin picture
 * and picture panel are held in static fields, so every instance shares them. The images and the
 * panel are made only when first requested, from resources embedded in the assembly of the runtime
 * type. FactoryMethod gives the tool new instances of this exact type.
 */
using System.Drawing;
using System.Windows.Forms;
using ObdaTia;
using EKI1222CE;

namespace EKI1222DE
{
    /// <summary>
    /// Объект, описывающий устройство EKI-1222
    /// </summary>
    public class DeviceEKI1222DE : DeviceEKI1222CE
    {
        /// <summary>
        /// Тип устройства
        /// </summary>
        private static readonly ushort DEVICETYPE = 0x1232;
        /// <summary>
        /// Тип устройства по текстовому описанию / наименование устройства
        /// </summary>
        private static readonly string DEVICETYPENAME = "EKI-1222-DE";
        /// <summary>
        /// Иконка
        /// </summary>
        private static Bitmap m_NodeIcon;
        /// <summary>
        /// Картинка-схема расположения выводов
        /// </summary>
        private static Bitmap m_PinPicture;
        /// <summary>
        /// Имя типа
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        /// <summary>
        /// Форма конфигурационных параметров устройства
        /// </summary>
        private static PictureBox m_TypeForm;
        /// <summary>
        /// Sets no state of its own, because all type data lives in the shared static fields.
        /// </summary>
        public DeviceEKI1222DE()
        {

        }
        /// <summary>
        /// Получить тип устройства
        /// </summary>
        public override ushort DeviceType { get { return DEVICETYPE; } }
        /// <summary>
        /// Получить имя типа устройства
        /// </summary>
        public override string DeviceTypeName { get { return DEVICETYPENAME; } }
        /// <summary>
        /// Кол-во реальных каналов Ethernet устройства
        /// </summary>
        public override ushort EthRealAmount { get { return 2; } }
        /// <summary>
        /// Кол-во логических каналов Ethernet устройства
        /// </summary>
        public override ushort EthPortAmount { get { return 2; } }
        /// <summary>
        /// Кол-во COM-портов устройства
        /// </summary>
        public override ushort ComPortAmount { get { return 2; } }
        /// <summary>
        /// Получить имя типа
        /// </summary>
        public override TreeNode TypeNode { get { return m_TypeNode; } }
        /// <summary>
        /// Получить иконку устройства
        /// </summary>
        public override Bitmap NodeIcon
        {
            get
            {
                // Loaded on first access and cached, so later calls and other instances reuse the
                // same bitmap.
                if (m_NodeIcon == null)
                {
                    // Bitmap(Type, string) looks up the resource name under the namespace of
                    // this.GetType(), so a subclass looks in its own namespace.
                    m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico");
                }
                return m_NodeIcon;
            }
        }
        /// <summary>
        /// Изображение расположения выводов
        /// </summary>
        public override Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null)
                {
                    // Same lazy pattern as the icon; this resource is read only once.
                    m_PinPicture = new Bitmap(this.GetType(), "images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }
        }
        /// <summary>
        /// Фабричный метод Factory Method
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            // Returns this exact type, so the tool creates DE devices rather than instances of the
            // base model.
            return new DeviceEKI1222DE();
        }
        /// <summary>
        /// Получить форму для конфигурирования параметров объекта
        /// </summary>
        public override Control GetTypeForm()
        {
            // The panel is built once, and the same control is returned on every call and for
            // every instance.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1222DE.jpg");
                // Zoom scales the picture to fit while keeping its proportions, within the 50 to
                // 440 pixel size limits set below.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }
    }
}

/*
 * Base of the pages shown in the settings dialog. A page edits the values of one settings node:
 * LoadSettings fills its controls from the node and SaveSettings writes them back.
 */
using SelbeVex;

namespace SelvoNix
{
    public abstract class SettingFormBase : SelnoviaUserControlBase
    {
        #region Data
        protected SelnoviaDataNode m_DataNode;
        #endregion

        #region Constructor
        protected SettingFormBase(SelnoviaDataNode dataNode)
        {
            m_DataNode = dataNode;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Fills the controls from the settings node; called each time the page is shown.
        /// </summary>
        public abstract void LoadSettings();

        /// <summary>
        /// Writes the controls' values into the settings node.
        /// </summary>
        public abstract void SaveSettings();
        #endregion
    }
}

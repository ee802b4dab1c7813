/*
 * Declares the state for an address book demo: fetched contacts, their pictures, a scroll view,
 * and row and column sizing. Warning 108, a member hiding an inherited one, is suppressed.
 */
#pragma warning disable 108

namespace VoxelBusters.NativePlugins.Demo
{
    public class AddressBookDemo : NPDisabledFeatureDemo
    {
        #region Fields

        private     float                                   m_eachColumnWidth;
        private     AddressBookContact[]                    m_contactsInfo;
        private     UnityEngine.Texture[]                   m_contactPictures;
        private     Utility.GUIScrollView                   m_contactsScrollView;
        private     float                                   m_eachRowHeight         = 150f;
        /// <summary>
        /// By default, at most 50 contacts are drawn.
        /// </summary>
        private     int                                     m_maxContactsToRender   = 50;

        #endregion
    }
}

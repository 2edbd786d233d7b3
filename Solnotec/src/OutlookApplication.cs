/*
 * Opens an Outlook item by its entry ID. The code creates a wrapped Outlook application, logs on
 * to the MAPI namespace, then fetches and displays the item.
 */
using System;

namespace Solnotec
{
	internal class OutlookApplication
	{
		internal static IOutlook.OutlookApp Create()
		{
			return (IOutlook.OutlookApp)COMWrapper.CreateInstance(typeof(IOutlook.OutlookApp));
		}

        internal static void OpenOutlookItem(
            string eid)
        {
            using (IOutlook.OutlookApp outlook = OutlookApplication.Create())
            {
                using (Solnotec.IOutlook.NameSpace session = outlook.GetNamespace("MAPI"))
                {
                    session.Logon(null, null, null, null);

                    Object item_object = session.GetItemFromID(eid,null);

                    using (IOutlook.Item item = (IOutlook.Item)COMWrapper.Wrap(item_object, typeof(IOutlook.Item)))
                    {
                        // Passing false shows the item non-modally, so the call returns without
                        // waiting for its window to close.
                        item.Display(false);
                    }
                }
            }
        }
	}
}

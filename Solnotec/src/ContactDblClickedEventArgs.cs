/*
 * Event data carrying the double-clicked Controller.InheritedContact, exposed read-only through
 * Contact.
 */
using System;

namespace Solnotec
{
  
  public class ContactDblClickedEventArgs : EventArgs
  {
    private Controller.InheritedContact contact;
    
    /// <summary>
    /// The reference is stored as passed; null is not rejected.
    /// </summary>
    public ContactDblClickedEventArgs( Controller.InheritedContact contact )
    {
      this.contact = contact;
    }
    
    public Controller.InheritedContact Contact
    {
      get
      {
        return contact;
      }
    }
  }
  
}

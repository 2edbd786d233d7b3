/*
 * Event data for a contact-book change: carries the affected Controller.InheritedContact and a
 * flag telling subscribers whether that change was a deletion; both are fixed at construction.
 */
using System;

namespace Solnotec
{
public class ContactBookChangedEventArgs : EventArgs
{
  private Controller.InheritedContact contact;
  
  private bool deleted = false;
  
  /// <summary>
  /// Deleted stays false with this overload.
  /// </summary>
  public ContactBookChangedEventArgs( Controller.InheritedContact contact )
  {
    this.contact = contact;
  }
  
  public ContactBookChangedEventArgs( Controller.InheritedContact contact, bool deleted )
  {
    this.contact = contact;
    this.deleted = deleted;
  }
  
  public bool Deleted
  {
    get
    {
      return deleted;
    }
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

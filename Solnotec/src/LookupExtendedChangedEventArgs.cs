/*
 * Event data holding a lookup-extended flag and a height delta, both set once by the constructor
 * and read-only afterwards; DeltaHeight is not range-checked.
 */
using System;

namespace Solnotec
{

public class LookupExtendedChangedEventArgs : EventArgs
{
  private bool lookupExtended;
  private int deltaHeight;

  public LookupExtendedChangedEventArgs( bool lookupExtended, int deltaHeight )
  {
    this.lookupExtended = lookupExtended;
    this.deltaHeight = deltaHeight;
  }
    
  public bool LookupExtended
  {
    get
    {
      return lookupExtended;
    }
  }
  
  public int DeltaHeight
  {
    get
    {
      return deltaHeight;
    }
  }
}

}

/*
 * Keeps an ordered list of DestinationInfo objects on top of CollectionBase, with typed add,
 * insert, lookup, index and remove members that all forward to the inherited List view. The nested
 * Enumerator wraps the base class's untyped enumerator and casts each item, so foreach over the
 * collection yields DestinationInfo directly. AddRange(DestinationInfoCollection) itself iterates
 * through that typed enumerator.
 */
using System;
using System.Xml.Serialization;

namespace OpenNETCF.Net
{
	
	public class DestinationInfoCollection : System.Collections.CollectionBase
	{
    
    #region Construction
		public DestinationInfoCollection() : base()
		{    
		}

    public DestinationInfoCollection( DestinationInfo[] items)
      : this()
    {
      this.AddRange(items);
    }

    public DestinationInfoCollection( DestinationInfoCollection items)
      : this()
    {
      this.AddRange(items);
    }
    #endregion
    	
    #region CustomAccessors
    /// <summary>
    /// Appends the items in array order after any existing entries; a null array makes the foreach
    /// throw.
    /// </summary>
    public virtual void AddRange(DestinationInfo[] items) 
    {
      foreach (DestinationInfo item in items) 
      {
        this.List.Add(item);
      }
    }

    public virtual void AddRange(DestinationInfoCollection items) 
    {
      foreach (DestinationInfo item in items) 
      {
        this.List.Add(item);
      }
    }

		public virtual void Add(DestinationInfo value) 
		{
			this.List.Add(value);
		}

		/// <summary>
		/// Contains, IndexOf and Remove match through the inner list, so they compare by Equals;
		/// Remove deletes only the first match and throws ArgumentException when the value is
		/// absent.
		/// </summary>
		public virtual bool Contains(DestinationInfo value) 
		{
			return this.List.Contains(value);
		}

		public virtual int IndexOf(DestinationInfo value) 
		{
			return this.List.IndexOf(value);
		}

		public virtual void Insert(int index, DestinationInfo value) 
		{
			this.List.Insert(index, value);
		}

		public virtual DestinationInfo this [int index]
		{
			get 
			{
				return (DestinationInfo) this.List[index];
			}
			set 
			{
				this.List[index] = value;
			}
		}

		public virtual void Remove(DestinationInfo value) 
		{
			this.List.Remove(value);
		}
    #endregion
    
    #region Enumerator
    
    /// <summary>
    /// Declares a new GetEnumerator with a typed return, which hides the CollectionBase one for
    /// calls made on this type.
    /// </summary>
    public virtual Enumerator GetEnumerator() 
    {
      return new Enumerator(this);
    }
    
    public class Enumerator : System.Collections.IEnumerator 
    {
      
      #region Private Members
      private System.Collections.IEnumerator wrapped;
      #endregion

      public Enumerator(DestinationInfoCollection collection) 
      {
        // The cast to CollectionBase selects the inherited untyped enumerator; called on
        // DestinationInfoCollection it would bind to the typed GetEnumerator above, which builds
        // another Enumerator and recurses without end.
        this.wrapped = ((System.Collections.CollectionBase)collection)
									.GetEnumerator();
      }

      #region Public Properties
      public DestinationInfo Current 
      {
        get 
        {
          // The cast throws InvalidCastException if some other object type was added through the
          // base IList interface.
          return (DestinationInfo) (this.wrapped.Current);
        }
      }
      
      object System.Collections.IEnumerator.Current 
      {
        get 
        {
          return this.wrapped.Current;
        }
      }
      #endregion
      
      #region Public Methods
      public bool MoveNext() 
      {
        return this.wrapped.MoveNext();
      }

      public void Reset() 
      {
        this.wrapped.Reset();
      }
      #endregion
    }
    #endregion
  }
}

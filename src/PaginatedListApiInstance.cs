/*
 * Adds a page index, a page size and a Pagination result to a list call. DeepCopyFrom copies the
 * base collections first, then these values, and IsSame decides whether two calls ask for the same
 * page with equal fields and headers.
 */
using System;
using VeerYeast;

public class PaginatedListApiInstance : ListApiInstance
{
	public int Page;	// page index . default is zero. 

	public int Per; 	// count per page

	public Pagination CallbackOutPagination;	// shall not use this item outside.

	public bool IsValidPaginatedListApiInstance
	{
		get 
		{ 
			return HttpApiConst.ApiInfoDic.ContainsKey(ApiId);
		}
	}

	public PaginatedListApiInstance() {}

	public static PaginatedListApiInstance PaginatedListApiInstanceDeepCopy(PaginatedListApiInstance source)
	{
		PaginatedListApiInstance retInstance = new PaginatedListApiInstance();
		retInstance.DeepCopyFrom(source);
		return retInstance;
	}

	/// <summary>
	/// Page and Per are copied here, so a copy requests the same page as its source.
	/// </summary>
	public override void DeepCopyFrom(BaseApiInstance source)
	{
		base.DeepCopyFrom(source);
		PaginatedListApiInstance ic = source as PaginatedListApiInstance;
		// A source of another type keeps the base copy but leaves Page, Per and the Pagination
		// untouched, and logs an error.
		if(ic == null)
		{
			BelnoRex.LogError(" CopyFrom source is not PaginatedListApiInstance...");
			return;
		}
		Page = ic.Page;
		Per = ic.Per;
		if(ic.CallbackOutPagination != null)
		{
			// The Pagination is cloned so the copy does not share it with its source; a null
			// source Pagination leaves the target's own value in place.
			CallbackOutPagination = ic.CallbackOutPagination.Clone();
		}
	}

	/// <summary>
	/// Compares ApiId, Page, Per and the contents of FieldDic and HeaderDic; ApiMethod and
	/// ApiFormatList are not compared. A null dictionary matches only another null one, not an
	/// empty one.
	/// </summary>
	public bool IsSame(PaginatedListApiInstance other)
	{
		if(this.ApiId != other.ApiId)
			return false;
		if(this.Page != other.Page)
			return false;
		if(this.Per != other.Per)
			return false;

		if(this.FieldDic == null && other.FieldDic != null)
			return false;
		if(this.FieldDic != null && other.FieldDic == null)
			return false;
		if(this.FieldDic != null && other.FieldDic != null)
		{
			if(this.FieldDic.Count != other.FieldDic.Count)
				return false;
			// Equal counts, plus every key of this found in other with the same value, means both
			// dictionaries hold exactly the same pairs.
			foreach(var kv in this.FieldDic)
			{
				if(!other.FieldDic.ContainsKey(kv.Key))
					return false;
				if(other.FieldDic[kv.Key] != kv.Value)
					return false;
			}
		}

		if(this.HeaderDic == null && other.HeaderDic != null)
			return false;
		if(this.HeaderDic != null && other.HeaderDic == null)
			return false;
		if(this.HeaderDic != null && other.HeaderDic != null)
		{
			if(this.HeaderDic.Count != other.HeaderDic.Count)
				return false;
			foreach(var kv in this.HeaderDic)
			{
				if(!other.HeaderDic.ContainsKey(kv.Key))
					return false;
				if(other.HeaderDic[kv.Key] != kv.Value)
					return false;
			}
		}

		return true;
	}
}

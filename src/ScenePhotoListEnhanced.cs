using UnityEngine;
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using VeerYeast;

/// <summary>
/// Photo list that uses the EnhancedScroller to show images in rows.
/// </summary>
[RequireComponent(typeof(EnhancedScroller))]
public class ScenePhotoListEnhanced : MonoBehaviour, IEnhancedScrollerDelegate, IDataList<ImageInfo>
{
	public ScenePhotoItem2DEnhanced itemPrefab;

	public int itemCountPerLine = 3;

	public float itemHeight = 230f;

	public bool isRecommend;

	public GameObject loadingIcon;
	
	public GameObject emptyObject; 
	
	public GameObject errorObject; 

	private EnhancedScroller scroller;

	private List<ImageInfo> list = new List<ImageInfo>();
	/// <summary>
	/// init EnhancedScroller
	/// </summary>
	public void Init()
	{
		scroller = GetComponent<EnhancedScroller>();
		scroller.Delegate = this;

		list.Clear();
		scroller.ClearAll();

		if(this.errorObject)
		{
			this.errorObject.SetActive(false);
		}

		if(this.emptyObject)
		{
			emptyObject.SetActive(false);
		}

		if(loadingIcon)
		{
			loadingIcon.SetActive(true);
		}
	}

	public void Open(string api)
	{

	}

	/// <summary>
	/// Fills the list with the given images
	/// </summary>
	/// <param name="datalist"></param>
	public void Open(List<ImageInfo> datalist)
	{
		if(scroller == null)
		{
			Init();
		}

		if(loadingIcon)
		{
			loadingIcon.SetActive(false);
		}

		if(errorObject)
		{
			errorObject.SetActive(false);
		}

		if(emptyObject)
		{
			emptyObject.SetActive(false);
		}

		// Null data means a load failure and shows the error object; an empty list shows the empty
		// object instead.
		if(datalist == null)
		{
			list.Clear();
			if(gameObject.activeInHierarchy)
			{
				// ReloadData is skipped while inactive; OnEnable reloads later if data exists but
				// no cells were built.
				scroller.ReloadData(0);
			}
			
			if(errorObject)
			{
				errorObject.SetActive(true);
			}
			
			return;
		}
		else if(datalist.Count == 0)
		{
			list.Clear();
			if(gameObject.activeInHierarchy)
			{
				scroller.ReloadData(0);
			}
			
			if(emptyObject)
			{
				emptyObject.SetActive(true);
			}
		}

		// Also reached for an empty list, where it clears again and reloads with zero rows.
		list.Clear();
		list.AddRange(datalist);
		
		if(gameObject.activeInHierarchy)
		{
			scroller.ReloadData(0);
		}

	}
	
	void OnEnable()
	{
		if(scroller == null)
		{
		    Init();
		}
		
		// Catches data set while the object was inactive, when no reload could run.
		if(list.Count > 0 && scroller.NumberOfCells == 0)
		{
		    scroller.ReloadData(0);
		}
	}

	#region EnhancedScroller Event Delegate

	/// <summary>
	/// call by EnhanceScroller , to get total count of current scroller
	/// </summary>
	/// <returns>The number of cells.</returns>
	/// <param name="scroller">Scroller.</param>
	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		// Row count rounded up: 7 images at 3 per line gives (7+2)/3 = 3 rows.
		return (list.Count + itemCountPerLine - 1) / itemCountPerLine;
	}
	
	/// <summary>
	/// call by EnhanceScroller , to get the size of a view in the current scroller
	/// </summary>
	/// <param name="scroller">Scroller.</param>
	/// <param name="dataIndex">Data index.</param>
	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		return itemHeight;
	}
	
	/// <summary>
	/// call by EnhanceScroller , to contrust the data model - ScenePhotoItem2D ( if it's reused)
	/// </summary>
	/// <returns>The cell view.</returns>
	/// <param name="scroller">Scroller.</param>
	/// <param name="dataIndex">Data index.</param>
	/// <param name="cellIndex">Cell index.</param>
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		// Cell views are reused, so Init must reset every slot each time.
		ScenePhotoItem2DEnhanced cellView = scroller.GetCellView(itemPrefab) as ScenePhotoItem2DEnhanced;

		ImageInfo[] datas = new ImageInfo[itemCountPerLine];

		for (int i = 0; i < itemCountPerLine; i++)
		{
			// Row dataIndex covers list items dataIndex*itemCountPerLine to that plus
			// itemCountPerLine - 1; anything past the end is null.
			if(dataIndex*itemCountPerLine + i < list.Count)
			{
				datas[i] = list[dataIndex*itemCountPerLine + i];
			}
			else
			{
				datas[i] = null;
			}
		}
        
		cellView.Init(datas);
		
		return cellView;
	}

	#endregion
    
	public void CleanTexture()
	{
		scroller.ClearAll();
		// Unload after clearing cells so their downloaded textures are no longer referenced.
		Resources.UnloadUnusedAssets();
	}

}

/*
 * Connects UI text fields to DataModule for manual testing. Awake loads the module, and button
 * handlers load a document, set a string key with or without saving, and show the document's text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestDataModule : MonoBehaviour {
	public Text DataName;
	public Text Key;
	public Text Value;
	public Text ShowText;

	void Awake()
	{
		VeerYeast.Singleton<DataModule>.Instance.LoadModule();
	}

	public void LoadData()
	{
		DataModule.LoadPersistentData(DataName.text);
	}

	public void SetData()
	{
		DataModule.SetString(DataName.text, Key.text, Value.text);
	}

	public void SetDataAndSave()
	{
		DataModule.SetString(DataName.text, Key.text, Value.text, true);
	}

	public void ShowData()
	{
		string tmpData = DataModule.GetDataString(DataName.text);
		// A name that is not loaded yields null, which leaves the displayed text unchanged.
		if(!string.IsNullOrEmpty(tmpData))
		{
			ShowText.text = tmpData;
		}
	}
}

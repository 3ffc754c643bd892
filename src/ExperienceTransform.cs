/*
 * Holds a position, rotation and scale, and builds one from a flat sequence of ten floats given as
 * an array or a list. The order is position x,y,z, then rotation quaternion x,y,z,w, then scale
 * x,y,z.
 */
using UnityEngine; using System.Collections.Generic;
public class ExperienceTransform
{
	public Vector3			Position = Vector3.zero;
	public Quaternion		Rotation = Quaternion.identity;
	public Vector3			Scale = Vector3.one;
	
	public ExperienceTransform()
	{
		
	}

	public void Reset()
	{
		Position = Vector3.zero;
		Rotation = Quaternion.identity;
		Scale = Vector3.one;
	}

	public static bool TryParseByFloatArray(float[] transArray, out ExperienceTransform trans)
	{
		// The out value is created before validation, so a failed parse still hands back an
		// identity transform: zero position, identity rotation and unit scale.
		trans = new ExperienceTransform();
		// Any length other than exactly ten is rejected, for example a nine-element array with no
		// scale z.
		if (transArray == null ||
			transArray.Length != 10)
		{ 
			return false;
		}

		trans.Position = new Vector3(transArray[0],transArray[1],transArray[2]);
		trans.Rotation = new Quaternion(transArray[3],transArray[4],transArray[5],transArray[6]);
		trans.Scale = new Vector3(transArray[7],transArray[8],transArray[9]);
		return true;
	}

	public static bool TryParseByFloatList(List<float> transList, out ExperienceTransform trans)
	{
		trans = new ExperienceTransform();
		if (transList == null ||
			transList.Count != 10)
		{
			return false;
		}
		trans.Position = new Vector3(transList[0],transList[1],transList[2]);
		trans.Rotation = new Quaternion(transList[3],transList[4],transList[5],transList[6]);
		trans.Scale = new Vector3(transList[7],transList[8],transList[9]);
		return true;
	}
}

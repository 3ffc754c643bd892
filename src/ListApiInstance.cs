/// <summary>
/// Call instance for list APIs that adds no state; its copy helper returns a new ListApiInstance
/// filled by the base deep copy.
/// </summary>
public class ListApiInstance : BaseApiInstance 
{
	public ListApiInstance() {}

	public static ListApiInstance ListApiInstanceDeepCopy(ListApiInstance source)
	{
		ListApiInstance retInstance = new ListApiInstance();
		retInstance.DeepCopyFrom(source);
		return retInstance;
	}
	public override void DeepCopyFrom(BaseApiInstance source)
	{
		base.DeepCopyFrom(source);
	}
}

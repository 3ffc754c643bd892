/// <summary>
/// Call instance for object APIs that adds no state; its copy helper returns a new
/// ObjectApiInstance filled by the base deep copy.
/// </summary>
public class ObjectApiInstance : BaseApiInstance 
{
	public ObjectApiInstance() {}

	public static ObjectApiInstance ObjectApiInstanceDeepCopy(ObjectApiInstance source)
	{
		ObjectApiInstance retInstance = new ObjectApiInstance();
		retInstance.DeepCopyFrom(source);
		return retInstance;
	}
	public override void DeepCopyFrom(BaseApiInstance source)
	{
		base.DeepCopyFrom(source);
	}
}

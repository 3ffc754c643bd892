/// <summary>
/// The entity of an "Experience" content. The experience itself (script and assets) is fetched
/// by its SafeId, so nothing reads fields of this record.
/// </summary>
public class ExperienceInfo
{
}

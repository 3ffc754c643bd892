/*
 * Carries the processed content handed to the content player panel when it loads.
 */
using ExpressUI;
public class ContentPlayerPanelLoadInfo : ExpressViewLoadInfo
{
    public ProcessedContentInfo ProcessedContent;

    public ContentPlayerPanelLoadInfo(ProcessedContentInfo processedContent)
    {
        ProcessedContent = processedContent;
    }
}

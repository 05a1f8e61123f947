public class NoticeGridData : ItemBase
{
    public NoticeInfo data;
    public NoticeGridData(NoticeInfo pPELRINEXNoticeData)
    {
        data = pPELRINEXNoticeData;
    }
}

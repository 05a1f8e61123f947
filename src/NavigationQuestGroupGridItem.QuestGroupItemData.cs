public partial class NavigationQuestGroupGridItem
{
    public class QuestGroupItemData
    {
        public QuestGroupData data;

        public QuestGroupItemData(QuestGroupData data)
        {
            this.data = data;
        }
    }
}

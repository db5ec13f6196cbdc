/*
 * Declares the data source type for the daily avatar list without adding any members of its own.
 */
using Cyvavio.UI;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Core.UI;

public class AvatarDailyListDatasource : DataSource {
}

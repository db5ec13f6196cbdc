using Cyvavio.UI;
using Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine.ExternalInterface;

/// <summary>
/// Adds nothing to DataSource.
/// </summary>
public class AvatarDailyListDatasource : DataSource {
}

/*
 * Interface that formats a rank as ordinal text, including the rank by default.
 */
namespace Cyvavio.UI 
{
	public interface OrdinalStrategy 
    {
		string OrdinalString(uint rank, bool includeRankInString = true);
	}
}

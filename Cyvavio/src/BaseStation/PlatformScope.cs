/*
 * Byte-backed enum of storage scopes, numbered from Output = 0 to Bundle = 6.
 */
using BaseStation;

namespace BaseStation
{
	public enum PlatformScope : byte
    {
        Output,
        Resources,
        Cache,
        CurrentGameLog,
        External,
        Internal,
        Bundle
    };
}

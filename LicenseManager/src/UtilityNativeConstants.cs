/*
 * Groups internal integer enumerations whose explicit values, not their names, are what a cast to
 * int yields.
 */
namespace JaldeMex.LicenseManager.Utility
{
    internal enum UiChoice : int
    {
        All = 1,
        NoUI = 2,
        NoBad = 3,
        NoGood = 4
    }

    internal enum RevocationCheckFlags : int
    {
        None = 0x00000000,
        WholeChain = 0x00000001
    }

    internal enum StateAction
    {
        /// <summary>
        /// The values run from 0 to 4 in steps of one, so each action maps to exactly one number.
        /// </summary>
        Ignore = 0x00000000,
        Verify = 0x00000001,
        Close = 0x00000002,
        AutoCache = 0x00000003,
        AutoCacheFlush = 0x00000004,
    }

    internal enum UnionChoice
    {
        File = 1,
        Catalog = 2,
        Blob = 3,
        Signer = 4,
        Cert = 5,
    }

    internal enum UIContext
    {
        Execute = 0,
        Install = 1,
    }
}

/*
 * Declares two enums, numbered implicitly from zero: search scope and lookup item status.
 */
namespace SybeTixServer.Requests {
    public enum SearchScope {
        Base,
        OneLevel,
        Subtree,
    }

    public enum LookupItemStatus {
        Unspecified,
        Found,
        NotFound,
        LookupFailed,
        NotFoundCached,
    }
}

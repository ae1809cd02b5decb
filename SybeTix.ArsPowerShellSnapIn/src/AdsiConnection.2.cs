/*
 * Declares AdsiConnection as a public class with no fields or methods.
 */
namespace SybeTix.ArsPowerShellSnapIn {
    public class AdsiConnection {
    }
}

/*
 * A contract whose Evaluate decides, for each Request, whether it passes.
 */
namespace SybeTixServer.Requests {
    public interface IRequestFilter {
        bool Evaluate(Request request);
    }
}

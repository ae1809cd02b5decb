namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    /// <summary>
    /// An attribute waiting for its condition: a value it must equal, or a first bound.
    /// </summary>
    public interface ISetCondition : ISetEqual, ISetLesserFisrt, ISetGreaterFirst
    {
    }
}

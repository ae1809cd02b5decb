namespace SybeTix.ArsPowerShellSnapIn.Powershell
{
    using BusinessLogic.Parameters;

    /// <summary>
    ///     Command executed once per call, has side-effects, is completed within a single step
    /// </summary>
    internal abstract class StatelessCommand : ICommandService
    {
        /// <summary>
        /// Merges all parameters together and (optionally) updates states
        /// </summary>
        /// <param name="parameters">Known context</param>
        /// <param name="record">Single input item (if any)</param>
        /// <param name="state">Previous state</param>
        /// <remarks>
        /// Some services are baked by powershell framework and, hence, have to return result 
        /// in a form of enumerable variable. This leads to an environment when some services will
        /// be called for every single input item (inc. parameters) and some which receive 
        /// reference to the whole input batch.
        /// In order to support flexible definition of an environment an extra parameter (record)
        /// added.
        /// 
        /// Keeping in mind the fact that we could be called under environment supporting two 
        /// planned passes (Preprocess/Process/Postprocess) we need a way to organize an iteration
        /// over the input.
        /// PreProcess("params") -> state0
        /// ProcessRecord( "params", "rec0", state0 ) -> state1
        /// ProcessRecord( "params", "rec1", state1 ) -> state2
        /// .... ( "params", recN, stateN-1 ) -> stateN
        /// PostProcess( "params", stateN ) 
        /// 
        /// Problem: ProcessRecord will have no result to return to the caller other thatn stateN.
        /// Solution: :) go back to procedural style coding.
        /// 
        /// </remarks>
        public abstract IParameterCollection ProcessRecord(IParameterCollection parameters, IParameterCollection record, IParameterCollection state);

        /// <summary>
        /// Starts every pipeline with an empty state; derived commands that keep no state simply
        /// hand this collection back from each ProcessRecord.
        /// </summary>
        public virtual IParameterCollection PreProcess(IParameterCollection parameters)
        {
            return new ParameterCollection();
        }

        /// <summary>
        /// Runs once after the last record with the final state; the default does nothing because a
        /// stateless command has already written all its output per record.
        /// </summary>
        public virtual void PostProcess(IParameterCollection parameters, IParameterCollection state)
        {
            // intentionaly left blank
        }
    }
}

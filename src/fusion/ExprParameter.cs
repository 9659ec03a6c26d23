namespace evnerel.fusion
{
    using evnerel.fusion.Utils;
    using evnerel.fusion;
    /// <summary>
    /// <para>An expression consisting of a single parameter.</para>
    /// </summary>
    public sealed class ExprParameter : BaseExpression
    {
        /// <summary>
        /// The wrapped parameter; shape and model are taken from it when the expression is
        /// constructed.
        /// </summary>
        private Parameter P;

        /// <summary>
        /// Create subexpression containing a single parameter item.
        /// </summary>
        /// <param name="p">The parameter item.</param>
        public ExprParameter(Parameter p)
          : base(p.GetModel(), p.GetShape())
        {
            P = p;
        }

        /// <summary>Implementation method.</summary>
        /// <param name="rs">Implementation parameter.</param>
        /// <param name="ws">Implementation parameter.</param>
        /// <param name="xs">Implementation parameter.</param>
        /// <param name="cache_eval">Implementation parameter.</param>
        public override void Eval(WorkStack rs, WorkStack ws, WorkStack xs, bool cache_eval)
        {
            // Evaluation is delegated entirely to the parameter, passing all work stacks and the
            // caching flag through unchanged.
            P.Recursive_eval(rs, ws, xs, cache_eval);
        }

        public override Expression Slice(int[] start, int[] stop)
        {
            // Slicing yields a new expression over the parameter's slice; this instance is left
            // unchanged.
            return new ExprParameter(P.Slice(start, stop));
        }

        public override Expression Slice(int start, int stop)
        {
            return new ExprParameter(P.Slice(start, stop));
        }

        public override string ToString()
        {
            // Renders as ExprParameter(...) around the parameter's own text.
            return new StringBuffer().A("ExprParameter(").A(((Expression)P).ToString()).A(")").ToString();
        }
    } // end of class ExprParameter 
} // end of namespace evnerel.fusion

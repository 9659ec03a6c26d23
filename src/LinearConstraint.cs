using System;


namespace evnerel
{
  namespace fusion
  {
    public class LinearConstraint : ModelConstraint
    {
      private string[][] Indexnames;

      private int[] Nidxs;
      private String Name;
      private int    Conid;

      /// <summary>
      /// The constructor
      /// </summary>
      /// <param name="c">Constaint to be cloned</param>
      /// <param name="m">Model the constraint belongs to</param>
      protected internal LinearConstraint(LinearConstraint c, Model m)
        : base(c, m)
      {
        this.Conid = c.Conid;
        this.Name = c.Name;
        // The native id array is copied so the clone does not share it with the source, while the
        // index names are shared.
        this.Nidxs = evnerel.fusion.Utils.Tools.Arraycopy(c.Nidxs);
        // Index names are shared by reference with the source constraint.
        this.Indexnames = c.Indexnames;
      }

      /// <summary>
      /// Creates a new constraint
      /// </summary>
      /// <param name="model">Model the constraint belogns to</param>
      /// <param name="name">Constraint name</param>
      /// <param name="conid">Id of associated constraint block</param>
      /// <param name="shape">Shape of the constraint</param>
      /// <param name="nidxs">Native ids of the constraints</param>
      /// <param name="indexnames">Index names on each axi</param>
      protected internal LinearConstraint(Model model, String name, int conid, int[] shape, int[] nidxs, string[][] indexnames)
        : base(model, name, shape, nidxs, conid)
      {
        this.Nidxs = nidxs;
        this.Conid = conid;
        this.Name = name;
        this.Indexnames = indexnames;
      }

      public override string ToString()
      {
        var sb = new evnerel.fusion.Utils.StringBuffer();
        sb.A("LinearConstraint('").A(Name).A("')");
        return sb.ToString();

      }

      /// <summary>
      /// Does nothing here; the index and the buffer are left untouched.
      /// </summary>
      protected internal virtual void DomainToString(long i, evnerel.fusion.Utils.StringBuffer sb) { return; }


      /// <summary>
      /// The copy keeps the constraint id, name and native ids but binds to the given model.
      /// </summary>
      protected internal override evnerel.fusion.ModelConstraint Clone(Model m)
      {
        return new LinearConstraint(this, m);
      }
    }
  }
}

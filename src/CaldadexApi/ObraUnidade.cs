/*
 * Value-type pair of two long codes; as a struct, it is copied on assignment.
 */
namespace WeltaRel.CaldadexApi
{
    struct ObraUnidade
    {
        public long CodigoObra { get; set; }
        public long CodigoUnidade { get; set; }
    }
}

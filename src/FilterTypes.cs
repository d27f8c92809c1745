/*
 * Three filter modes: no filter, load filters only, and do not load filters.
 */
namespace ID3Lib
{
    public enum FilterTypes
    {
        NoFilter,
        LoadFiltersOnly,
        NotLoadFilters
    }
}

namespace clsImgAggrPrj
{
    /// <summary>
    /// Search key of clsConfigProcess.getFacilityInfo: every spelling is either the facility Id or its Name.
    /// </summary>
    public enum emFacilitySearch
    {
        Id = 0,
        ID = Id,
        byId = Id,
        BY_FACILITY_ID = Id,
        FACILITY = Id,
        eNo = Id,
        Name = 1,
        NAME = Name,
        byName = Name,
        Text = Name,
    }
}

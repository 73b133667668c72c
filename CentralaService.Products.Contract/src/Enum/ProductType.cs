namespace CentralaService.Products.Contract.Enum
{
    /// <summary>
    /// typ produktu zgodny z polem AttribelementName = 'Typ towaru' (zawartosc atrybutu void y3 ID_ACINDEX nadrzednego attribelement = taki sam typ)
    /// </summary>
    public enum ProductType
    {
        /// <summary>
        /// Numbers are explicit and have gaps at 16 and 20. Keep existing values unchanged, because
        /// members are identified by number.
        /// </summary>
        Package = 1,
        Set = 2,
        Replacement = 3,
        Ordinary = 4,
        Sepcial = 5,
        Press = 6,
        Service = 7,
        DissolvableSet = 8,
        GroupingProduct = 9,
        Charge = 10,
        Prepaid = 11,
        UnknownPrepaid = 12,
        Carrier = 13,
        Cost = 14,
        ComposedSet = 15,
        Fuel = 17,
        GiftCard = 18,
        Insurance = 19,
        Financialtransaction = 21,
        Financialtransactioncommission = 22,
        Proposition = 23
    }
}

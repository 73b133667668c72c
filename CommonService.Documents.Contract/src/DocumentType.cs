namespace CommonService.Documents.Contract
{
    /// <summary>
    /// Identifies a document kind by a base type and a subtype code. Two instances are equal when
    /// both codes match, whichever instances they are, so a kind read from storage equals the
    /// matching static field in DocumentTypes. Both properties are settable. An instance used as a
    /// dictionary key or set member must not be changed afterwards, because its hash code would
    /// move and the entry could no longer be found.
    /// </summary>
    public sealed class DocumentType
    {
        /// <summary>
        /// The default instance uses -1 for both codes, so it equals no kind declared in
        /// DocumentTypes, all of which use non-negative codes. Any field in DocumentTypes that is
        /// built with this constructor must be declared after AnyType and AnySubType. Static fields
        /// are initialised in textual order, and an earlier field would read 0 and 0 instead of -1
        /// and -1.
        /// </summary>
        public DocumentType()
        {
            BaseType = DocumentTypes.AnyType;
            SubType = DocumentTypes.AnySubType;
        }

        /// <summary>
        /// Neither code is range-checked, so negative values and values unknown to DocumentTypes
        /// are accepted as they are.
        /// </summary>
        public DocumentType(int baseType, int subType)
        {
            BaseType = baseType;
            SubType = subType;
        }

        #region [DocumentType members]

        public int BaseType { get; set; }

        public int SubType { get; set; }

        /// <summary>
        /// Null and any object of another runtime type compare unequal, so a boxed pair of ints or
        /// a similar-looking object never equals a DocumentType.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            var dt = (DocumentType)obj;
            return this.BaseType == dt.BaseType && this.SubType == dt.SubType;
        }

        /// <summary>
        /// Folds the two codes into one int as BaseType * 100 + SubType. For example, (16, 23)
        /// gives 1623 and the default (-1, -1) gives -101. Distinct pairs get distinct hashes as
        /// long as both codes stay in the range 0 to 99; every pair in DocumentTypes does. A
        /// subtype of 100 or more, or a negative subtype, can collide with another pair; for
        /// example, (1, 100) and (2, 0) both give 200. Such a collision only costs lookup speed,
        /// because Equals still compares both codes. A very large BaseType wraps around silently in
        /// the default unchecked context instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            return 100 * this.BaseType + this.SubType;
        }

        /// <summary>
        /// Produces "Base.Sub", for example "16.23" for (16, 23) and "-1.-1" for the default
        /// instance. The text has no padding, so "1.10" and "11.0" stay distinguishable by the dot.
        /// </summary>
        public override string ToString()
        {
            return $"{BaseType}.{SubType}";
        }

        #endregion
    }

    /// <summary>
    /// Catalogue of the known document kinds. A field named after a base type alone uses subtype 0
    /// and stands for the whole group. The fields that follow it with the same base type are its
    /// subtypes. Subtype numbers within a group are not always contiguous, so code must not assume
    /// a continuous range.
    /// </summary>
    public static class DocumentTypes
    {
        /// <summary>
        /// Faktury sprzedaży - odbiorca nie posiada NIP
        /// </summary>
        public static readonly DocumentType Invoice = new DocumentType(1, 0);

        /// <summary>
        /// Subtype 1 of base type 1. Subtypes 1 to 5 are contiguous in this group.
        /// </summary>
        public static readonly DocumentType Invoice_Primary = new DocumentType(1, 1);

        /// <summary>
        /// Faktura sprzedaży detalicznej
        /// </summary>
        public static readonly DocumentType Invoice_Gross = new DocumentType(1, 2);
        
        /// <summary>
        /// Faktura sprzedaży ryczałtowej detalicznej
        /// </summary>
        public static readonly DocumentType Invoice_LumpFarmer = new DocumentType(1, 3);
        
        /// <summary>
        /// Faktury sprzedaży tulliczej detalicznej
        /// </summary>
        public static readonly DocumentType Invoice_Press = new DocumentType(1, 4);
        
        /// <summary>
        /// Faktury sprzedaży usług detalicznych
        /// </summary>
        public static readonly DocumentType Invoice_Costs = new DocumentType(1, 5);


        /// <summary>
        /// Korekta faktur sprzedaży - odbiorca posiada NIP
        /// </summary>
        public static readonly DocumentType Invoice_Correction = new DocumentType(2, 0);
        
        /// <summary>
        /// Subtype 1 of the invoice correction group pairs with Invoice_Primary (1, 1). Subtype 2
        /// has no field in this group, although it exists for invoices.
        /// </summary>
        public static readonly DocumentType Invoice_Correction_Primary = new DocumentType(2, 1);

        /// <summary>
        /// Korekta faktura sprzedaży towaru ryczałtowej
        /// </summary>
        public static readonly DocumentType Invoice_Correction_LumpFarmer = new DocumentType(2, 3);
        
        /// <summary>
        /// Korekta faktury sprzedaży tulliksowej parzeczek detalicznej
        /// </summary>
        public static readonly DocumentType Invoice_Correction_Press = new DocumentType(2, 4);
        
        /// <summary>
        /// Korekta faktury sprzedaży usług detalicznych
        /// </summary>
        public static readonly DocumentType Invoice_Correction_Costs = new DocumentType(2, 5);
        
        /// <summary>
        /// Korekta faktur retro
        /// </summary>
        public static readonly DocumentType Invoice_Correction_Retro = new DocumentType(2, 6);


        /// <summary>
        /// Faktury wewnętrzne
        /// </summary>
        public static readonly DocumentType InternalInvoice = new DocumentType(3, 0);
        
        /// <summary>
        /// Faktura wewnętrzna - Utylizacja - Towar FV przyjęty do działu 99
        /// </summary>
        public static readonly DocumentType InternalInvoice_Wastage = new DocumentType(3, 1);
        
        /// <summary>
        /// Subtypes 1 to 7 of base type 3 are contiguous, and each pairs with the group 34 field of
        /// the same name.
        /// </summary>
        public static readonly DocumentType InternalInvoice_InternalConsumption = new DocumentType(3, 2);

        public static readonly DocumentType InternalInvoice_Advertisement = new DocumentType(3, 3);

        public static readonly DocumentType InternalInvoice_Donation = new DocumentType(3, 4);

        public static readonly DocumentType InternalInvoice_Representation = new DocumentType(3, 5);

        public static readonly DocumentType InternalInvoice_Other = new DocumentType(3, 6);
        
        public static readonly DocumentType InternalInvoice_PackagingSettlement = new DocumentType(3, 7);


        /// <summary>
        /// Faktury wewnętrzne korygujące
        /// </summary>
        public static readonly DocumentType InternalInvoiceCorrection = new DocumentType(34, 0);
        
        public static readonly DocumentType InternalInvoiceCorrection_Wastage = new DocumentType(34, 1);
        
        public static readonly DocumentType InternalInvoiceCorrection_InternalConsumption = new DocumentType(34, 2);

        public static readonly DocumentType InternalInvoiceCorrection_Advertisement = new DocumentType(34, 3);

        public static readonly DocumentType InternalInvoiceCorrection_Donation = new DocumentType(34, 4);

        public static readonly DocumentType InternalInvoiceCorrection_Representation = new DocumentType(34, 5);

        public static readonly DocumentType InternalInvoiceCorrection_Other = new DocumentType(34, 6);

        public static readonly DocumentType InternalInvoiceCorrection_PackagingSettlement = new DocumentType(34, 7);
	    

        /// <summary>
        /// Paragony detaliczne (nie VAT) - dotychczasowa faktura detaliczna
        /// </summary>
        public static readonly DocumentType ReceiptInvoice = new DocumentType(4, 0);
        
        /// <summary>
        /// Subtypes 1 to 6 of base type 4 are contiguous.
        /// </summary>
        public static readonly DocumentType ReceiptInvoice_Main = new DocumentType(4, 1);
        
        public static readonly DocumentType ReceiptInvoice_NonFiscal = new DocumentType(4, 2);


        /// <summary>
        /// Paragony non-fiskal po sprzedaży UE
        /// </summary>
        public static readonly DocumentType ReceiptInvoice_EUSale = new DocumentType(4, 3);


        /// <summary>
        /// Subtype 4 of the receipt group.
        /// </summary>
        public static readonly DocumentType ReceiptInvoice_UnknownType_Todo = new DocumentType(4, 4);


        public static readonly DocumentType ReceiptInvoice_NonFiscalFuel = new DocumentType(4, 5);
        
        public static readonly DocumentType ReceiptInvoice_FiscalPrinter = new DocumentType(4, 6);



        /// <summary>
        /// Paragony korygujące detaliczne (nie VAT) - dotychczasowa korekta faktury detalicznej
        /// </summary>
        public static readonly DocumentType ReceiptInvoiceCorrection = new DocumentType(5, 0);
        
        public static readonly DocumentType ReceiptInvoiceCorrection_Main = new DocumentType(5, 1);
        
        public static readonly DocumentType ReceiptInvoiceCorrection_NonFiscal = new DocumentType(5, 2);


        /// <summary>
        /// Korekty paragonów non-fiskal po sprzedaży UE
        /// </summary>
        public static readonly DocumentType ReceiptInvoiceCorrection_EUSale = new DocumentType(5, 3);


        /// <summary>
        /// Subtype 4 of the receipt correction group, paired with ReceiptInvoice_UnknownType_Todo.
        /// </summary>
        public static readonly DocumentType ReceiptInvoiceCorrection_UnknownType_Todo = new DocumentType(5, 4);


        public static readonly DocumentType ReceiptInvoiceCorrection_NonFiscalFuel = new DocumentType(5, 5);

        public static readonly DocumentType ReceiptInvoiceCorrection_FiscalPrinter = new DocumentType(5, 6);


        /// <summary>
        /// Konta
        /// </summary>
        public static readonly DocumentType Account = new DocumentType(6, 0);


        /// <summary>
        /// Korekta kont
        /// </summary>
        public static readonly DocumentType AccountCorrection = new DocumentType(7, 0);


        /// <summary>
        /// Przyjęcia dostaw zewnętrznych
        /// </summary>
        public static readonly DocumentType ExternalDelivery = new DocumentType(8, 0);
        
        /// <summary>
        /// Subtype 1 under base type 8. The external delivery subtypes then run without gaps up to
        /// 9.
        /// </summary>
        public static readonly DocumentType ExternalDelivery_Primary = new DocumentType(8, 1);
        
        /// <summary>
        /// Przyjęcia konsygnacji
        /// </summary>
        public static readonly DocumentType ExternalDelivery_Gross = new DocumentType(8, 2);
        
        /// <summary>
        /// Przyjęcia detaliczne parzeczek z dostawy zewnętrznej
        /// </summary>
        public static readonly DocumentType ExternalDelivery_LF = new DocumentType(8, 3);
        
        /// <summary>
        /// Przyjęcia tulliczne z dostawy zewnętrznej
        /// </summary>
        public static readonly DocumentType ExternalDelivery_Press = new DocumentType(8, 4);
        
        /// <summary>
        /// Przyjęcia nadwyżkowe
        /// </summary>
        public static readonly DocumentType ExternalDelivery_Excess = new DocumentType(8, 5);

        /// <summary>
        /// Przyjęcia nadwyżkowe parzeczek zwrócone z dostawy zewnętrznej 
        /// </summary>
        public static readonly DocumentType ExternalDelivery_PressExcess = new DocumentType(8, 6);

        /// <summary>
        /// Przyjęcia użyczenia
        /// </summary>
        public static readonly DocumentType ExternalDelivery_Prepaid = new DocumentType(8, 7);
        
        /// <summary>
        /// Przyjęcia towarów pętroli (olej napędowy, płatne za rozliczeniem)
        /// </summary>
        public static readonly DocumentType ExternalDelivery_Petrol = new DocumentType(8, 8);

        /// <summary>
        /// Przyjęcia gratisy
        /// </summary>
        public static readonly DocumentType ExternalDelivery_Gratis = new DocumentType(8, 9);


        /// <summary>
        /// Zwroty do dostaw zewnętrznych
        /// </summary>
        public static readonly DocumentType ExternalReturn = new DocumentType(9, 0);
        
        /// <summary>
        /// External return subtypes run from 1 to 5 without gaps.
        /// </summary>
        public static readonly DocumentType ExternalReturn_Primary = new DocumentType(9, 1);
        
        public static readonly DocumentType ExternalReturn_Press = new DocumentType(9, 2);
        
        public static readonly DocumentType ExternalReturn_Sale = new DocumentType(9, 3);
        
        public static readonly DocumentType ExternalReturn_Deficiency = new DocumentType(9, 4);
        
        public static readonly DocumentType ExternalReturn_PressDeficiency = new DocumentType(9, 5);
        

        /// <summary>
        /// Przyjęcia pomiędzy magazynami
        /// </summary>
        public static readonly DocumentType WarehouseTransferInward = new DocumentType(10, 0);
        
        /// <summary>
        /// The subtypes of this group start at 3 and skip 6. Code that maps subtypes to meanings
        /// must list each one rather than count from 1.
        /// </summary>
        public static readonly DocumentType WarehouseTransferInward_ProductAcceptance = new DocumentType(10, 3);
        
        public static readonly DocumentType WarehouseTransferInward_PackagingAcceptance = new DocumentType(10, 4);

        public static readonly DocumentType WarehouseTransferInward_Primary = new DocumentType(10, 5);
        
        /// <summary>
        /// Przyjęcia nadwyżkowe
        /// </summary>
        public static readonly DocumentType WarehouseTransferInward_Excess = new DocumentType(10, 7);


        /// <summary>
        /// Wydania pomiędzy magazynami
        /// </summary>
        public static readonly DocumentType WarehouseTransferOutward = new DocumentType(11, 0);
        
        /// <summary>
        /// The outward transfer subtypes are 1, 2, 3, 7 and 8. Subtypes 4 to 6 have no field here.
        /// </summary>
        public static readonly DocumentType WarehouseTransferOutward_ProductIssue = new DocumentType(11, 1);
        
        /// <summary>
        /// Wydanie opakowań bezzwrotnych
        /// </summary>
        public static readonly DocumentType WarehouseTransferOutward_PackagingIssue = new DocumentType(11, 2);
        
        /// <summary>
        /// Wydanie do dostawy zewnętrznej
        /// </summary>
        public static readonly DocumentType WarehouseTransferOutward_Primary = new DocumentType(11, 3);
        
        /// <summary>
        /// Wydania brakowe
        /// </summary>
        public static readonly DocumentType WarehouseTransferOutward_Deficiency = new DocumentType(11, 7);

        /// <summary>
        /// Wydania przez CD
        /// </summary>
        public static readonly DocumentType WarehouseTransferOutward_ThroughDC = new DocumentType(11, 8);

        /// <summary>
        /// Raporty odwołań sprzedaży
        /// </summary>
        public static readonly DocumentType SaleCancellationReport = new DocumentType(12, 0);

        /// <summary>
        /// Refundacja odwołanej sprzedaży
        /// </summary>
        public static readonly DocumentType SaleCancellationReport_PaymentReturn = new DocumentType(12, 2);

        /// <summary>
        /// Automatyczny zwrot towaru do dostawy zewnętrznej
        /// </summary>
        public static readonly DocumentType SaleCancellationReport_AutomaticReturn = new DocumentType(12, 3);

        /// <summary>
        /// Rozwiezienie opakowań bezzwrotnych
        /// </summary>
        public static readonly DocumentType PackageDelivery = new DocumentType(13, 0);

        /// <summary>
        /// Przyjęcie opakowań z okrężnego obiegu
        /// </summary>
        public static readonly DocumentType PackageReturn = new DocumentType(14, 0);

        /// <summary>
        /// Anulowanie błędnych paragonów
        /// </summary>
        public static readonly DocumentType IncorrectReceiptCancellation = new DocumentType(15, 0);


        /// <summary>
        /// Raport brakowo-utylizacyjny
        /// </summary>
        public static readonly DocumentType WastageReport = new DocumentType(16, 0);
        
        public static readonly DocumentType WastageReport_RefrigerationFailure = new DocumentType(16, 1);

        public static readonly DocumentType WastageReport_Donation = new DocumentType(16, 2);

        public static readonly DocumentType WastageReport_Expiry = new DocumentType(16, 3);

        public static readonly DocumentType WastageReport_Damage = new DocumentType(16, 4);

        public static readonly DocumentType WastageReport_Shoplifting = new DocumentType(16, 5);

        public static readonly DocumentType WastageReport_Loss_Other = new DocumentType(16, 6);

        public static readonly DocumentType WastageReport_Loss_Smoked_Meat = new DocumentType(16, 7);

        public static readonly DocumentType WastageReport_Loss_Dairy = new DocumentType(16, 8);

        public static readonly DocumentType WastageReport_Loss_Fruits = new DocumentType(16, 9);
        
        /// <summary>
        /// Wastage subtypes run without gaps from 1 to 23.
        /// </summary>
        public static readonly DocumentType WastageReport_UtilizationMeat = new DocumentType(16, 10);
        
        public static readonly DocumentType WastageReport_UtilizationSmokedMeat = new DocumentType(16, 11);
        
        public static readonly DocumentType WastageReport_UtilizationCheese = new DocumentType(16, 12);
        
        public static readonly DocumentType WastageReport_MCTransportBroken = new DocumentType(16, 13);
        
        public static readonly DocumentType WastageReport_MCComplaint = new DocumentType(16, 14);
        
        public static readonly DocumentType WastageReport_Snippets = new DocumentType(16, 15);
        
        public static readonly DocumentType WastageReport_Plasma = new DocumentType(16, 16);
        
        public static readonly DocumentType WastageReport_QualityLoss = new DocumentType(16, 17);
        
        public static readonly DocumentType WastageReport_ComplaintDenial = new DocumentType(16, 18);
        
        public static readonly DocumentType WastageReport_IncidentalDamage = new DocumentType(16, 19);
        
        public static readonly DocumentType WastageReport_InsurenceCommited = new DocumentType(16, 20);
        
        public static readonly DocumentType WastageReport_Project = new DocumentType(16, 21);
        
        public static readonly DocumentType WastageReport_Giveaway = new DocumentType(16, 22);
        
        public static readonly DocumentType WastageReport_ClearanceSaleRemainder = new DocumentType(16, 23);


        /// <summary>
        /// Raport przecen
        /// </summary>
        public static readonly DocumentType RepricingRecord = new DocumentType(17, 0);

        /// <summary>
        /// przecena zbiorcza z tytułu zmiany cen
        /// </summary>
        public static readonly DocumentType RepricingRecord_PriceChange = new DocumentType(17, 2);

        /// <summary>
        /// przecena zbiorcza z tytułu sprzedaży
        /// </summary>
        public static readonly DocumentType RepricingRecord_Sale = new DocumentType(17, 3);

        /// <summary>
        /// przecena zbiorcza z tytułu dokumentu innego niż sprzedaż
        /// </summary>
        public static readonly DocumentType RepricingRecord_Document = new DocumentType(17, 4);
        
        /// <summary>
        /// Efekt zmiany cen - spadek wartości
        /// </summary>
        public static readonly DocumentType RepricingRecord_PriceChange_Negative_Stock = new DocumentType(17, 5);
        
        /// <summary>
        /// Efekt sprzedaży - zwiekszenie wartości
        /// </summary>
        public static readonly DocumentType RepricingRecord_Sale_Negative_Stock = new DocumentType(17, 6);
        
        /// <summary>
        /// Efekt dokumentu innego niż sprzedaż - spadek wartości
        /// </summary>
        public static readonly DocumentType RepricingRecord_Document_Negative_Stock = new DocumentType(17, 7);


        /// <summary>
        /// Przyjęcia zwrotów od klientów
        /// </summary>
        public static readonly DocumentType CustomerProductReturn = new DocumentType(18, 0);


        /// <summary>
        /// Raport przecen automatycznych
        /// </summary>
        public static readonly DocumentType RepricingRecordWithMovement = new DocumentType(19, 0);
        
        /// <summary>
        /// rozbiór
        /// </summary>
        public static readonly DocumentType RepricingRecordWithMovement_BOM = new DocumentType(19, 1);
        
        /// <summary>
        /// komisjonowanie
        /// </summary>
        public static readonly DocumentType RepricingRecordWithMovement_Composition = new DocumentType(19, 2);
        
        /// <summary>
        /// decomposition - dekomisjonowanie
        /// </summary>
        public static readonly DocumentType RepricingRecordWithMovement_Decomposition = new DocumentType(19, 3);

        /// <summary>
        /// przesunięcie
        /// </summary>
        public static readonly DocumentType RepricingRecordWithMovement_StockMovement = new DocumentType(19, 4);
        
        /// <summary>
        /// przecena mięsa
        /// </summary>
        public static readonly DocumentType RepricingRecordWithMovement_RepricingMeat = new DocumentType(19, 5);
        
        /// <summary>
        /// przecena nabiału
        /// </summary>
        public static readonly DocumentType RepricingRecordWithMovement_RepricingDairy = new DocumentType(19, 6);
        
        /// <summary>
        /// przecena owoców
        /// </summary>
        public static readonly DocumentType RepricingRecordWithMovement_RepricingFruits = new DocumentType(19, 7);

        public static readonly DocumentType RepricingRecordWithMovement_RepricingOthers = new DocumentType(19, 8);


        /// <summary>
        /// Konsumpcje - zużycie wewnetrzne
        /// </summary>
        public static readonly DocumentType InternalConsumption = new DocumentType(20, 0);
        
        /// <summary>
        /// Zużycie Wewnętrzne - Środki czystości dla filii
        /// </summary>
        public static readonly DocumentType InternalConsumption_Cleansers = new DocumentType(20, 1);
        
        public static readonly DocumentType InternalConsumption_Samples = new DocumentType(20, 2);

        public static readonly DocumentType InternalConsumption_ProtectiveClothing = new DocumentType(20, 3);

        public static readonly DocumentType InternalConsumption_Advertisement = new DocumentType(20, 4);

        public static readonly DocumentType InternalConsumption_Representation = new DocumentType(20, 5);

        /// <summary>
        /// Materiały do działu 99
        /// </summary>
        public static readonly DocumentType InternalConsumption_Other = new DocumentType(20, 6);

        /// <summary>
        /// dostawy dla filii (uwaga nie drukarki fiskalne!)
        /// </summary>
        public static readonly DocumentType InternalConsumption_PrintingToners = new DocumentType(20, 8);

        /// <summary>
        /// rozwiezenie dla punktow obslugi materialow eksploatacyjnych do drukarek fiskalnych, wag i drukarek raportów
        /// </summary>
        public static readonly DocumentType InternalConsumption_PrinterScalesMaterialConsumption = new DocumentType(20, 9);

        public static readonly DocumentType InternalConsumption_Stationery = new DocumentType(20, 10);

        public static readonly DocumentType InternalConsumption_UtilizationMaterials = new DocumentType(20, 11);

        public static readonly DocumentType InternalConsumption_PriceTagMaterials = new DocumentType(20, 12);

        public static readonly DocumentType InternalConsumption_Accessories = new DocumentType(20, 13);

        public static readonly DocumentType InternalConsumption_Packagings = new DocumentType(20, 14);
        
        public static readonly DocumentType InternalConsumption_WrappingFoil = new DocumentType(20, 15);

        public static readonly DocumentType InternalConsumption_Bonuses = new DocumentType(20, 16);

        public static readonly DocumentType InternalConsumption_Gadgets = new DocumentType(20, 17);

        public static readonly DocumentType InternalConsumption_Petrol = new DocumentType(20, 18);
        
        public static readonly DocumentType InternalConsumption_Foodstuffs = new DocumentType(20, 19);
        
        public static readonly DocumentType InternalConsumption_Packages = new DocumentType(20, 20);

        public static readonly DocumentType InternalConsumption_Packagings2 = new DocumentType(20, 21);

        public static readonly DocumentType InternalConsumption_ProductionMaterials = new DocumentType(20, 22);

        /// <summary>
        /// The consumption subtypes skip 7 and 23. The highest is 45, which keeps every hash in
        /// this group unique.
        /// </summary>
        public static readonly DocumentType InternalConsumption_Donation = new DocumentType(20, 24);

        public static readonly DocumentType InternalConsumption_Theft = new DocumentType(20, 25);

        public static readonly DocumentType InternalConsumption_Degustation = new DocumentType(20, 26);
        
        public static readonly DocumentType InternalConsumption_Giftcard = new DocumentType(20, 27);

        public static readonly DocumentType InternalConsumption_KCMigration = new DocumentType(20, 28);

        public static readonly DocumentType InternalConsumption_Office = new DocumentType(20, 29);

        public static readonly DocumentType InternalConsumption_Enomatic = new DocumentType(20, 30);

        public static readonly DocumentType InternalConsumption_Marketing = new DocumentType(20, 31);

        public static readonly DocumentType InternalConsumption_Beer = new DocumentType(20, 32);

        public static readonly DocumentType InternalConsumption_Food = new DocumentType(20, 33);

        public static readonly DocumentType InternalConsumption_Beverages = new DocumentType(20, 34);

        public static readonly DocumentType InternalConsumption_Drinks = new DocumentType(20, 35);
        
        public static readonly DocumentType InternalConsumption_Destroyed = new DocumentType(20, 36);

        public static readonly DocumentType InternalConsumption_Loss = new DocumentType(20, 37);

        public static readonly DocumentType InternalConsumption_DestroyedTransport = new DocumentType(20, 38);

        public static readonly DocumentType InternalConsumption_Testers = new DocumentType(20, 39);

        public static readonly DocumentType InternalConsumption_StoreNeeds = new DocumentType(20, 40);

        public static readonly DocumentType InternalConsumption_Promotion = new DocumentType(20, 41);

        public static readonly DocumentType InternalConsumption_Expired = new DocumentType(20, 42);

        public static readonly DocumentType InternalConsumption_Service = new DocumentType(20, 43);

        public static readonly DocumentType InternalConsumption_RegionalNeeds = new DocumentType(20, 44);

        public static readonly DocumentType InternalConsumption_ControlNeeds = new DocumentType(20, 45);
        
        /// <summary>
        /// Korekty z inwenturaryzacji
        /// </summary>
        public static readonly DocumentType StockTakingCorrection = new DocumentType(21, 0);
        
        /// <summary>
        /// The stocktaking correction subtypes skip 3 and 4 and then run from 5 to 17.
        /// </summary>
        public static readonly DocumentType StockTakingCorrection_Normal = new DocumentType(21, 1);
        
        public static readonly DocumentType StockTakingCorrection_Press = new DocumentType(21, 2);

        public static readonly DocumentType StockTakingCorrection_Inconsistency = new DocumentType(21, 5);

        /// <summary>
        /// Korekta zwykła nadwyżka
        /// </summary>
        public static readonly DocumentType StockTakingCorrection_SurplusNormal = new DocumentType(21, 6);

        /// <summary>
        /// Korekta zwykła brak
        /// </summary>
        public static readonly DocumentType StockTakingCorrection_DeficiencyNormal = new DocumentType(21, 7);

        /// <summary>
        /// Korekta tulliczna nadwyżka
        /// </summary>
        public static readonly DocumentType StockTakingCorrection_SurplusPress = new DocumentType(21, 8);

        /// <summary>
        /// Korekta tulliczna brak
        /// </summary>
        public static readonly DocumentType StockTakingCorrection_DeficiencyPress = new DocumentType(21, 9);

        /// <summary>
        /// Korekta gratisy wszystkie
        /// </summary>
        public static readonly DocumentType StockTakingCorrection_Gratis = new DocumentType(21, 10);

        /// <summary>
        /// Korekta gratisy mięso i wyroby wędliniarskie
        /// </summary>
        public static readonly DocumentType StockTakingCorrection_GratisMeat = new DocumentType(21, 11);

        /// <summary>
        /// Korekta gratisy nabiał
        /// </summary>
        public static readonly DocumentType StockTakingCorrection_GratisDairy = new DocumentType(21, 12);

        /// <summary>
        /// Korekta gratisy owoce
        /// </summary>
        public static readonly DocumentType StockTakingCorrection_GratisFruits = new DocumentType(21, 13);

        /// <summary>
        /// Korekta gratisy Napoje chłodzone
        /// </summary>
        public static readonly DocumentType StockTakingCorrection_GratisDrinks = new DocumentType(21, 14);

        /// <summary>
        /// Korekta brak recykling
        /// </summary>
        public static readonly DocumentType StockTakingCorrection_DeficitRecycling = new DocumentType(21, 15);

        /// <summary>
        /// Korekta nadwyżka recykling
        /// </summary>
        public static readonly DocumentType StockTakingCorrection_ExcessRecycling = new DocumentType(21, 16);

        /// <summary>
        /// Korekta inna
        /// </summary>
        public static readonly DocumentType StockTakingCorrection_Other = new DocumentType(21, 17);

        /// <summary>
        /// Zaliczki
        /// </summary>
        public static readonly DocumentType Pk_Main = new DocumentType(22, 0);


        /// <summary>
        /// Wydatki wyplywy
        /// </summary>
        public static readonly DocumentType CashOutcome = new DocumentType(23, 0);

        /// <summary>
        /// Zdjęcie z kasy na wyplate (policzone)
        /// </summary>
        public static readonly DocumentType CashOutcome_TakingsToBankDisbursement = new DocumentType(23, 1);

        /// <summary>
        /// Zdjęcie z kasy na przyjęcie (nie policzone)
        /// </summary>
        public static readonly DocumentType CashOutcome_TakingsToReceipt = new DocumentType(23, 2);

        /// <summary>
        /// Przekazanie utargu do HQ
        /// </summary>
        public static readonly DocumentType CashOutcome_TakingsToHeadquarters = new DocumentType(23, 3);

        /// <summary>
        /// Brak towaru w sklepie
        /// </summary>
        public static readonly DocumentType CashOutcome_Deficiency = new DocumentType(23, 4);

        /// <summary>
        /// Wyplata wynagrodzenia dla pracownikow
        /// </summary>
        public static readonly DocumentType CashOutcome_Salary = new DocumentType(23, 5);

        /// <summary>
        /// Wyplata dla ekwiwalent BHP
        /// </summary>
        public static readonly DocumentType CashOutcome_Equivalent = new DocumentType(23, 6);

        /// <summary>
        /// Wyplata - inne
        /// </summary>
        public static readonly DocumentType CashOutcome_Other = new DocumentType(23, 7);

        /// <summary>
        /// Wplata depozytu pracownika
        /// </summary>
        public static readonly DocumentType CashOutcome_Deposit = new DocumentType(23, 8);

        /// <summary>
        /// SCO - wplata gotówki na rzecz sklepu
        /// </summary>
        public static readonly DocumentType CashOutcome_ScoTakings = new DocumentType(23, 9);

        /// <summary>
        /// SCO - wyplata wplaconego depozytu,depozyt wplaca sklep
        /// </summary>
        public static readonly DocumentType CashOutcome_ScoDeposit = new DocumentType(23, 10);

        /// <summary>
        /// Terminal - wyplata z terminala
        /// </summary>
        public static readonly DocumentType CashOutcome_Terminal = new DocumentType(23, 11);

        /// <summary>
        /// Wyplata depozytu od recenzenta
        /// </summary>
        public static readonly DocumentType CashOutcome_DepositReturn = new DocumentType(23, 12);

        /// <summary>
        /// Faktury (zapłata za fakturę)
        /// </summary>
        public static readonly DocumentType CashOutcome_Invoices = new DocumentType(23, 13);

        /// <summary>
        /// Zaliczka
        /// </summary>
        public static readonly DocumentType CashOutcome_Advance = new DocumentType(23, 14);

        /// <summary>
        /// Delegacja
        /// </summary>
        public static readonly DocumentType CashOutcome_Delegation = new DocumentType(23, 16);

        /// <summary>
        /// Taxi
        /// </summary>
        public static readonly DocumentType CashOutcome_Taxi = new DocumentType(23, 17);

        /// <summary>
        /// Parking
        /// </summary>
        public static readonly DocumentType CashOutcome_ParkingFee = new DocumentType(23, 18);

        /// <summary>
        /// Mandaty
        /// </summary>
        public static readonly DocumentType CashOutcome_Fines = new DocumentType(23, 19);

        /// <summary>
        /// Freelancerzy
        /// </summary>
        public static readonly DocumentType CashOutcome_Freelance = new DocumentType(23, 20);

        /// <summary>
        /// Wyplata usługi zewnętrznej BHP
        /// </summary>
        public static readonly DocumentType CashOutcome_Costs = new DocumentType(23, 21);

        /// <summary>
        /// TaxFree
        /// </summary>
        public static readonly DocumentType CashOutcome_TaxFree = new DocumentType(23, 22);

        /// <summary>
        /// Przegląd skutra
        /// </summary>
        public static readonly DocumentType CashOutcome_ScooterService = new DocumentType(23, 23);

        /// <summary>
        /// Rozliczenia opakowań kaucjonowanych pomiedzy oddziałami
        /// </summary>
        public static readonly DocumentType CashOutcome_Packagings = new DocumentType(23, 28);

        /// <summary>
        /// Wyplata zwrotu dla recenzenta
        /// </summary>
        public static readonly DocumentType CashOutcome_RecipientReturn = new DocumentType(23, 29);

        /// <summary>
        /// Aktualizacja utargu sklepu
        /// </summary>
        public static readonly DocumentType CashOutcome_NegativeTakings = new DocumentType(23, 30);


        /// <summary>
        /// Wplaty przychody
        /// </summary>
        public static readonly DocumentType CashIncome = new DocumentType(24, 0);

        /// <summary>
        /// Wplata utargu
        /// </summary>
        public static readonly DocumentType CashIncome_Takings = new DocumentType(24, 1);

        /// <summary>
        /// Wplata nadwyzki,gdzie magazyn kasy posiada więcej środków niż minimum
        /// </summary>
        public static readonly DocumentType CashIncome_Excess = new DocumentType(24, 2);

        /// <summary>
        /// Przychód - inny
        /// </summary>
        public static readonly DocumentType CashIncome_Other = new DocumentType(24, 3);

        /// <summary>
        /// Terminal - rozliczenie dobowe / przyjęcie z terminala
        /// </summary>
        public static readonly DocumentType CashIncome_Terminal = new DocumentType(24, 4);

        /// <summary>
        /// SCO - utarg SCO
        /// </summary>
        public static readonly DocumentType CashIncome_ScoTakings = new DocumentType(24, 5);

        /// <summary>
        /// Wywołanie stanu gotówki dla kas do ustawienia na okreslony poziom
        /// </summary>
        public static readonly DocumentType CashIncome_Disbursement = new DocumentType(24, 6);

        /// <summary>
        /// Wplata depozytu na rzecz pracownika
        /// </summary>
        public static readonly DocumentType CashIncome_Deposit = new DocumentType(24, 7);

        /// <summary>
        /// Różnice ze zliczenia kasy - nadwyżki lub brakującej sumy
        /// </summary>
        public static readonly DocumentType CashIncome_CashDifferences = new DocumentType(24, 9);

        /// <summary>
        /// Wplata od recenzenta za parking
        /// </summary>
        public static readonly DocumentType CashIncome_ParkingFee = new DocumentType(24, 10);

        /// <summary>
        /// Wplata od ubezpieczalni
        /// </summary>
        public static readonly DocumentType CashIncome_Insurance = new DocumentType(24, 11);

        /// <summary>
        /// Zwrot od urzędu skarbowego
        /// </summary>
        public static readonly DocumentType CashIncome_Tax = new DocumentType(24, 12);

        /// <summary>
        /// Zwrot za bony
        /// </summary>
        public static readonly DocumentType CashIncome_Voucher = new DocumentType(24, 13);

        /// <summary>
        /// Zwrot od freelancerów
        /// </summary>
        public static readonly DocumentType CashIncome_Freelance = new DocumentType(24, 14);

        /// <summary>
        /// Wplata zwrotu usługi zewnętrznej BHP
        /// </summary>
        public static readonly DocumentType CashIncome_Costs = new DocumentType(24, 15);

        /// <summary>
        /// TaxFree
        /// </summary>
        public static readonly DocumentType CashIncome_TaxFree = new DocumentType(24, 16);

        /// <summary>
        /// Przegląd skutra
        /// </summary>
        public static readonly DocumentType CashIncome_ScooterService = new DocumentType(24, 17);

        /// <summary>
        /// Zwrot od freelancerów zaległy
        /// </summary>
        public static readonly DocumentType CashIncome_Freelance2 = new DocumentType(24, 20);

        /// <summary>
        /// Rozliczenia opakowań kaucjonowanych pomiedzy oddziałami
        /// </summary>
        public static readonly DocumentType CashIncome_Packagings = new DocumentType(24, 21);


        /// <summary>
        /// Transfer
        /// </summary>
        public static readonly DocumentType CashTransfer = new DocumentType(25, 0);


        /// <summary>
        /// Korekty wartości magazynu
        /// </summary>
        public static readonly DocumentType StockValueCorrection = new DocumentType(26, 0);

        /// <summary>
        /// dokument innego typu niz dokument sprzedaży
        /// </summary>
        public static readonly DocumentType StockValueCorrection_Document = new DocumentType(26, 1);

        /// <summary>
        /// sprzedaż
        /// </summary>
        public static readonly DocumentType StockValueCorrection_Sale = new DocumentType(26, 2);

        /// <summary>
        /// korekta wartości wynikajaca z niezgodnosci wartości progra do faktycznego stanu
        /// </summary>
        public static readonly DocumentType StockValueCorrection_Other = new DocumentType(26, 3);


        /// <summary>
        /// Raport inwentaryzacji
        /// </summary>
        public static readonly DocumentType StocktakingReport = new DocumentType(27, 0);

        /// <summary>
        /// Nadwyżka
        /// </summary>
        public static readonly DocumentType StocktakingReport_Excess = new DocumentType(27, 1);

        /// <summary>
        /// Brak
        /// </summary>
        public static readonly DocumentType StocktakingReport_Deficiency = new DocumentType(27, 2);

        /// <summary>
        /// Częściowa nadwyżka
        /// </summary>
        public static readonly DocumentType StocktakingReport_PartialExcess = new DocumentType(27, 3);

        /// <summary>
        /// Częściowy brak
        /// </summary>
        public static readonly DocumentType StocktakingReport_PartialDeficiency = new DocumentType(27, 4);

        /// <summary>
        /// Faktury Sprzedaży Centrali
        /// </summary>
        public static readonly DocumentType BackOfficeSaleInvoice = new DocumentType(28, 0);
        
        /// <summary>
        /// Shares base type 28 with BackOfficeSaleInvoice and differs only by subtype 1.
        /// </summary>
        public static readonly DocumentType BackOfficeSaleInvoice_ReverseCharge = new DocumentType(28, 1);

        /// <summary>
        /// TaxFree
        /// </summary>
        public static readonly DocumentType TaxFree = new DocumentType(30, 0);

        /// <summary>
        /// ePD - Zamowienia Klienta
        /// </summary>
        public static readonly DocumentType PaymentOrder = new DocumentType(32, 0);

        /// <summary>
        /// Subtypes 1 to 3 under base type 32.
        /// </summary>
        public static readonly DocumentType PaymentOrder_CustomerCollection = new DocumentType(32, 1);
        public static readonly DocumentType PaymentOrder_HomeDelivery = new DocumentType(32, 2);
        public static readonly DocumentType PaymentOrder_HomeDeliveryOrderedByPhone = new DocumentType(32, 3);

        /// <summary>
        /// Wydanie towaru do serwisu
        /// </summary>
        public static readonly DocumentType ServicedProductIssue = new DocumentType(36, 0);
        
        /// <summary>
        /// Subtypes 1 and 2 under base type 36 tell the customer's goods apart from the store's own
        /// goods.
        /// </summary>
        public static readonly DocumentType ServicedProductIssue_CustomerProduct = new DocumentType(36, 1);
        
        public static readonly DocumentType ServicedProductIssue_StoreProduct = new DocumentType(36, 2);

        /// <summary>
        /// Przyjęcie towaru z serwisu
        /// </summary>
        public static readonly DocumentType ServicedProductReturn = new DocumentType(37, 0);
        
        /// <summary>
        /// Subtype 1 under base type 37, the return side of the 36 group.
        /// </summary>
        public static readonly DocumentType ServicedProductReturn_Primary = new DocumentType(37, 1);

        /// <summary>
        /// Wydanie/Przyjęcie towaru z rewerów właścicielskich
        /// </summary>
        public static readonly DocumentType OwnerWarehouseTransfer = new DocumentType(38, 0);

        /// <summary>
        /// ePD - Potwierdzenia Zapłaty
        /// </summary>
        public static readonly DocumentType PaymentConfirmation = new DocumentType(39, 0);

        /// <summary>
        /// Subtype 1 under base type 39.
        /// </summary>
        public static readonly DocumentType PaymentConfirmation_Credit = new DocumentType(39, 1);


        /// <summary>
        /// ePD - Zamówienie kat.
        /// </summary>
        public static readonly DocumentType CatalogueOrder = new DocumentType(40, 0);

        /// <summary>
        /// ePD - Potwierdzenia Sprzedaży
        /// </summary>
        public static readonly DocumentType SalesConfirmation = new DocumentType(41, 0);

        /// <summary>
        /// ePD - Potwierdzenia Wydania Towaru
        /// </summary>
        public static readonly DocumentType ProductIssueConfirmation = new DocumentType(42, 0);

        /// <summary>
        /// Export invoice
        /// </summary>
        public static readonly DocumentType ExportInvoice = new DocumentType(43, 0);

        /// <summary>
        /// The export subtypes are 1 and 2 under base type 43.
        /// </summary>
        public static readonly DocumentType ExportInvoice_NonUE = new DocumentType(43, 1);
        public static readonly DocumentType ExportInvoice_UE = new DocumentType(43, 2);

        /// <summary>
        /// Zamówienie zwrotne / ePD - potwierdzeie odbioru towaru zwrotnego do DC 
        /// </summary>
        public static readonly DocumentType ReturnOrder = new DocumentType(44, 0);

        /// <summary>
        /// Subtypes 1 to 7 of base type 44 are contiguous. Correction_ReturnOrder uses 44 as its
        /// subtype.
        /// </summary>
        public static readonly DocumentType ReturnOrder_DeliveryDeficiency = new DocumentType(44, 1);
        public static readonly DocumentType ReturnOrder_ProductReturn = new DocumentType(44, 2);
        public static readonly DocumentType ReturnOrder_DeliveryExcess = new DocumentType(44, 3);
        public static readonly DocumentType ReturnOrder_QualityComplaint = new DocumentType(44, 4);
        public static readonly DocumentType ReturnOrder_PromotionReturn = new DocumentType(44, 5);
        public static readonly DocumentType ReturnOrder_PackagingReturn = new DocumentType(44, 6);
        public static readonly DocumentType ReturnOrder_WarehouseTransferOutward = new DocumentType(44, 7);

        /// <summary>
        /// Korekta faktury środka trwałego
        /// </summary>
        public static readonly DocumentType BackOfficeSaleInvoiceCorrection = new DocumentType(45, 0);
        
        /// <summary>
        /// Shares base type 45 with BackOfficeSaleInvoiceCorrection and differs only by subtype 1.
        /// </summary>
        public static readonly DocumentType BackOfficeSaleInvoiceCorrection_ReverseCharge = new DocumentType(45, 1);

        /// <summary>
        /// Protokoły różnic - ePD - i
        /// </summary>
        public static readonly DocumentType TransportDifferencesProtocol = new DocumentType(46, 0);

        /// <summary>
        /// polecenie zmian cen dla filii
        /// </summary>
        public static readonly DocumentType PriceChangeCommand = new DocumentType(47, 0);
        
        /// <summary>
        /// polecenie przesunięcia
        /// </summary>
        public static readonly DocumentType StockMovementCommand = new DocumentType(48, 0);

        /// <summary>
        /// Subtypes 1 to 19 of base type 48 are contiguous, so together with the group field (48,
        /// 0) they cover 0 to 19 with no gaps.
        /// </summary>
        public static readonly DocumentType StockMovementCommand_MovementToDistributionCenter = new DocumentType(48, 1);
        public static readonly DocumentType StockMovementCommand_MovementToDistributorWithDistributionCenter = new DocumentType(48, 2);
        public static readonly DocumentType StockMovementCommand_MovementToDistributorWithoutDistributionCenter = new DocumentType(48, 3);
        public static readonly DocumentType StockMovementCommand_MovementToStore = new DocumentType(48, 4);
        public static readonly DocumentType StockMovementCommand_PspComplaint = new DocumentType(48, 5);
        public static readonly DocumentType StockMovementCommand_ExchangeComplaint = new DocumentType(48, 6);
        public static readonly DocumentType StockMovementCommand_CustomerComplaint = new DocumentType(48, 7);
        public static readonly DocumentType StockMovementCommand_PspScooterService = new DocumentType(48, 8);
        public static readonly DocumentType StockMovementCommand_PspNonScooterService = new DocumentType(48, 9);
        public static readonly DocumentType StockMovementCommand_ExchangeService = new DocumentType(48, 10);
        public static readonly DocumentType StockMovementCommand_CustomerServiceScooter = new DocumentType(48, 11);
        public static readonly DocumentType StockMovementCommand_CustomerServiceNonScooter = new DocumentType(48, 12);
        public static readonly DocumentType StockMovementCommand_MovementToStoreByDistributionCenter = new DocumentType(48, 13);
        public static readonly DocumentType StockMovementCommand_MovementFromDistributionCenter = new DocumentType(48, 14);
        public static readonly DocumentType StockMovementCommand_MovementFromStoreByDistributionCenter = new DocumentType(48, 15);
        public static readonly DocumentType StockMovementCommand_MovementFromStore = new DocumentType(48, 16);
        public static readonly DocumentType StockMovementCommand_ExternalDelivery = new DocumentType(48, 17);
        public static readonly DocumentType StockMovementCommand_ExternalReturn = new DocumentType(48, 18);
        public static readonly DocumentType StockMovementCommand_InternalMovement = new DocumentType(48, 19);

        /// <summary>
        /// Zaliczki na poczet faktur
        /// </summary>
        public static readonly DocumentType AdvanceInvoice = new DocumentType(49, 0);
        
        /// <summary>
        /// Subtype 1 under base type 49. The matching correction is
        /// AdvanceInvoiceCorrection_Primary (50, 1).
        /// </summary>
        public static readonly DocumentType AdvanceInvoice_Primary = new DocumentType(49, 1);

        /// <summary>
        /// Korekta zaliczek na poczet faktur
        /// </summary>
        public static readonly DocumentType AdvanceInvoiceCorrection = new DocumentType(50, 0);
        
        /// <summary>
        /// Correction counterpart of AdvanceInvoice_Primary, using base type 50.
        /// </summary>
        public static readonly DocumentType AdvanceInvoiceCorrection_Primary = new DocumentType(50, 1);


        /// <summary>
        /// Przyjęcia i wydania kasowe
        /// </summary>
        public static readonly DocumentType CashRegisterDisbursmentCommand = new DocumentType(51, 0);
        
        /// <summary>
        /// Subtype 1 under base type 51.
        /// </summary>
        public static readonly DocumentType CashRegisterDisbursmentCommand_TaxFree = new DocumentType(51, 1);


        /// <summary>
        /// Rozliczenia z transportu
        /// </summary>
        public static readonly DocumentType Compensation = new DocumentType(52, 0);
        
        /// <summary>
        /// Subtypes 1 and 2 under base type 52.
        /// </summary>
        public static readonly DocumentType Compensation_Basic = new DocumentType(52, 1);

        public static readonly DocumentType Compensation_Reinvoice = new DocumentType(52, 2);


        /// <summary>
        /// Protokoły nadwyżek i uszkodzeń - ePD - p
        /// </summary>
        public static readonly DocumentType ReceiptSpecification = new DocumentType(53, 0);

        /// <summary>
        /// Subtype 1 under base type 53.
        /// </summary>
        public static readonly DocumentType ReceiptSpecification_Basic = new DocumentType(53, 1);


        /// <summary>
        /// Korekty wartości magazynu (Korekta listy przyjęcia, inwenturaryzacji itp.)
        /// baseType i subType trzeba pobrać dynamicznie z dokumentu korekty
        /// </summary>
        public static readonly DocumentType Correction = new DocumentType(22, 0);

        /// <summary>
        /// Korekta dostawy zewnętrznej
        /// </summary>
        public static readonly DocumentType Correction_ExternalDelivery = new DocumentType(22, ExternalDelivery.BaseType);

        /// <summary>
        /// Korekta zwrotu do dostawy zewnętrznej
        /// </summary>
        public static readonly DocumentType Correction_ExternalReturn = new DocumentType(22, ExternalReturn.BaseType);

        /// <summary>
        /// Korekta przyjęcia między magazynami
        /// </summary>
        public static readonly DocumentType Correction_WarehouseTransferInward = new DocumentType(22, WarehouseTransferInward.BaseType);

        /// <summary>
        /// Korekta wydania między magazynami
        /// </summary>
        public static readonly DocumentType Correction_WarehouseTransferOutward = new DocumentType(22, WarehouseTransferOutward.BaseType);

        /// <summary>
        /// Korekta raportu brakowo-utylizacyjnego
        /// </summary>
        public static readonly DocumentType Correction_WastageReport = new DocumentType(22, WastageReport.BaseType);

        /// <summary>
        /// Korekta konsumpcji, zużycia wewnętrznego
        /// </summary>
        public static readonly DocumentType Correction_InternalConsumption = new DocumentType(22, InternalConsumption.BaseType);

        /// <summary>
        /// Korekta raportu inwentaryzacji
        /// </summary>
        public static readonly DocumentType Correction_StocktakingReport = new DocumentType(22, StocktakingReport.BaseType);

        /// <summary>
        /// Korekta zamówienia zwrotnego / ePD - potwierdzeie odbioru towaru zwrotnego do DC 
        /// </summary>
        public static readonly DocumentType Correction_ReturnOrder = new DocumentType(22, ReturnOrder.BaseType);


        /// <summary>
        /// Zamówienia internetowe
        /// </summary>
        public static readonly DocumentType InternetOrder = new DocumentType(54, 0);

        /// <summary>
        /// The internet order subtypes are 1 and 2 under base type 54.
        /// </summary>
        public static readonly DocumentType InternetOrder_Completed = new DocumentType(54, 1);
        public static readonly DocumentType InternetOrder_ForCollection = new DocumentType(54, 2);


        /// <summary>
        /// Reklamacje
        /// </summary>
        public static readonly DocumentType DeliveryComplaint = new DocumentType(55, 0);

        /// <summary>
        /// The delivery complaint subtypes are 1 to 3 under base type 55.
        /// </summary>
        public static readonly DocumentType DeliveryComplaint_Return = new DocumentType(55, 1);
        public static readonly DocumentType DeliveryComplaint_Utilization = new DocumentType(55, 2);
        public static readonly DocumentType DeliveryComplaint_Deficiency = new DocumentType(55, 3);


		/// <summary>
        /// Reklamacje dc
        /// </summary>
        public static readonly DocumentType DcDeliveryComplaint = new DocumentType(57, 0);
		
		/// <summary>
		/// Subtypes 1 to 12 of base type 57 are contiguous. Base type 56 has no field in this
		/// catalogue.
		/// </summary>
		public static readonly DocumentType DcDeliveryComplaint_LackOfProducts = new DocumentType(57, 1);
        public static readonly DocumentType DcDeliveryComplaint_SurplusInvoicing = new DocumentType(57, 2);
        public static readonly DocumentType DcDeliveryComplaint_SurplusReturn = new DocumentType(57, 3);
        public static readonly DocumentType DcDeliveryComplaint_UnorderedProducts = new DocumentType(57, 4);
        public static readonly DocumentType DcDeliveryComplaint_ShortExpirationDateReturn = new DocumentType(57, 5);
        public static readonly DocumentType DcDeliveryComplaint_DamageProducts = new DocumentType(57, 6);
        public static readonly DocumentType DcDeliveryComplaint_SeasonalReturn = new DocumentType(57, 7);
        public static readonly DocumentType DcDeliveryComplaint_HiddenDefect = new DocumentType(57, 8);
        public static readonly DocumentType DcDeliveryComplaint_WithdrawnProducts = new DocumentType(57, 9);
        public static readonly DocumentType DcDeliveryComplaint_ExpiredProducts = new DocumentType(57, 10);
        public static readonly DocumentType DcDeliveryComplaint_UnapprovedOrder = new DocumentType(57, 11);
        public static readonly DocumentType DcDeliveryComplaint_Other = new DocumentType(57, 12);

        /// <summary>
        /// Wildcard base type used by the parameterless DocumentType constructor. This field sits
        /// after every field built with explicit codes. Moving a field that uses new DocumentType()
        /// above it would make that field read 0 instead of -1.
        /// </summary>
        public static readonly int AnyType = -1;

        /// <summary>
        /// Wildcard subtype used by the parameterless DocumentType constructor. The same ordering
        /// rule as for AnyType applies.
        /// </summary>
        public static readonly int AnySubType = -1;
    }
}

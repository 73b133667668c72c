using CentralaService.Products.Contract.Enum;
using CentralaService.Users.Contract.Entities;
using Midetia.Server.Database;
using Midetia.Types;
using System;
using System.Collections.Generic;

namespace CentralaService.Products.Contract.Entities
{
    /// <summary>
    /// Identity for Equals and hashing is ProductIndex alone, not the database id.
    /// </summary>
    public class Product : DatabaseEntity
    {
        public virtual string Name { get; set; }
        public virtual string ProductIndex { get; set; }
        public virtual string ReceiptName { get; set; }
        /// <summary>
        /// Ciag znakowy typu 10203040 identyfikujacy miejsce produktu w hierarchii (szukanie po:
        /// 10203040 - tylko ten poziom,
        /// 10203040% - wszystkie produkty ktore wystapia w hierarchii bezposrednio lub posrednio
        /// </summary>
        public virtual string HierarchyIndex { get; set; }

        /// <summary>
        /// Settable reference to the user entity.
        /// </summary>
        public virtual User User { get; set; }
        public virtual VatRate VatRate { get; set; }

        /// <summary>
        /// Poziom w hierarchii produktu (jesli nie najnizszy to polem Hierarchy okrslamy jaka grupa jest nadrzedna)
        /// </summary>
        public virtual int? HierarchyLevel { get; set; }

        /// <summary>
        /// typ produktu (towar zwykly, usluga, pakiet roboczy...)
        /// </summary>
        public virtual ProductType? ProductType { get; set; }

        /// <summary>
        /// Miara podstawowa = sprzedazowa
        /// </summary>
        public virtual MeasureUnit BaseMeasureUnit { get; set; }

        /// <summary>
        /// Miara sprzedazowa = podstawowa, ew wybrane z tabeli ProductMeasureUnit
        /// </summary>
        public virtual MeasureUnit SaleMeasureUnit { get; set; }

        /// <summary>
        /// Przelicznik jednostki sprzedazowej na bazowa ze slownika Product Measure unit (jesli nie podano to 1 :1) - uzywane przy fakturach sprzedazy
        /// </summary>
        public virtual Decimal3? SaleToBaseMeasureUnitFactor { get; set; }

        public virtual string Info { get; set; }
        public virtual Brand Brand { get; set; }
        /// <summary>
        /// As a reference, ActivityStatus has no nullable marker, but it can still be null.
        /// </summary>
        public virtual ProductActivityStatus ActivityStatus { get; set; }
        
        /// <summary>
        /// Towary mierzone na wadze np. Wegiel 3 kg 10 zl - true, ciasto drozdzowe duze 5 zl/szt - false
        /// </summary>
        public virtual bool? IsWeighted { get; set; }
        public virtual FinancialTransactionType FinancialTransactionType { get; set; }
        public virtual DateTime? ExportModificationTime { get; set; }

        /// <summary>
        /// Time of last product modification 
        /// </summary>
        public virtual DateTime? ModificationTime { get; set; }
        
        public virtual DateTime? CreationTime { get; set; }
        public virtual OverheadLevel OverheadLevel { get; set; }

        /// <summary>
        /// Towary traktowane jako magazynowe. Na paragonach rozbijane na skladniki.
        /// </summary>
        public virtual bool StockManagement { get; set; }

        /// <summary>
        /// Polski klasyfikator wyrobow i uslug 
        /// </summary>
        public virtual string PKWiU { get; set; }

        /// <summary>
        /// Whether this product has been synchronized with perspectiv
        /// </summary>
        public virtual bool ExportToPerspectiv { get; set; }

        /// <summary>
        /// Measure units that are alnaitive to the base 
        /// </summary>
        public virtual IList<ProductMeasureUnit> MeasureUnits { get; set; }

        #region Object

        /// <summary>
        /// Compares with ordinal string equality. Two unsaved products whose ProductIndex is null
        /// are equal to each other.
        /// </summary>
        protected bool Equals(Product other)
        {
            return string.Equals(ProductIndex, other.ProductIndex);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Subclasses of Product also pass this check.
            if (!(obj is Product))
            {
                return false;
            }

            return Equals((Product)obj);
        }

        #endregion
        
        /// <summary>
        /// Must stay in step with Equals: changing ProductIndex while the product is in a hash set
        /// or dictionary leaves it unreachable there.
        /// </summary>
        public override int GetHashCode()
        {
            if (ProductIndex == null)
            {
                return 0;
            }
            return ProductIndex.GetHashCode();
        }
    }
}

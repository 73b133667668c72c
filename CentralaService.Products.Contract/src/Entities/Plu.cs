/*
 * Database entity linking a Plu code string to its Product, with a measure unit and a date stamp;
 * IPluDao returns lists of these.
 */
using Midetia.Server.Database;
using System;

namespace CentralaService.Products.Contract.Entities
{
    public class Plu : DatabaseEntity
    {
        public virtual string Code { get; set; }
        public virtual Product Product { get; set; }
        /// <summary>
        /// Misc 2 attribcode acindex wskazujacy jednostke miary
        /// </summary>
        public virtual MeasureUnit MeasureUnit { get; set; }
        public virtual DateTime DateStamp { get; set; }
    }
}

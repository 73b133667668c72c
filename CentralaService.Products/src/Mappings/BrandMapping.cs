/*
 * Maps Brand onto table Brand; ids come from the autoinc sequence, and Name is mapped by
 * convention.
 */
using Midetia.Server.Database;
using CentralaService.Products.Contract.Entities;

namespace CentralaService.Products.Mappings
{
	public sealed class BrandMapping : EntityMap<Brand>
	{
		public BrandMapping()
		{
			Table("Brand");

			Id(p => p.Id).GeneratedBy.Sequence("autoinc");
			Map(p => p.Name);
		}
	}
}

/*
 * Single-method contract for types that yield a decimal given a format provider.
 */
using System;

namespace Midetia.Types 
{
	public interface IConvertibleToDecimal { decimal ToDecimal(IFormatProvider provider); }
}

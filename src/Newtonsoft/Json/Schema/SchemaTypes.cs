/*
 * Schema id fallback options numbered 0 to 2, and a validation event delegate.
 */
namespace Newtonsoft.Json.Schema
{
	public enum UndefinedSchemaIdHandling
	{
		None = 0,
		UseTypeName = 1,
		UseAssemblyQualifiedName = 2
	}

	public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}

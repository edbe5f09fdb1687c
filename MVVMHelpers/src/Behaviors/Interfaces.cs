/*
 * Declares three extension points for behaviors: turning a text input event into a command
 * parameter, and reading data from or building a data object for a given default format.
 */
using System.Windows;
using System.Windows.Input;

namespace MVVMHelpers.Behaviors
{
	public interface ITextInputCommandParameterFactory
	{
		object CreateCommandParameter(TextCompositionEventArgs e);
	}

	public interface IDataObjectDataAccess
	{
		bool CanGetData(IDataObject dObj, string defaultDataFormat);
		object GetData(IDataObject dObj, string defaultDataFormat);
	}

	public interface IDataObjectFactory
	{
		bool CanCreateIDataObject(object copyData, string defaultFormat);
		IDataObject CreateIDataObject(object copyData, string defaultFormat);
	}
}

/*
 * Declares calls to create a glossary from a file and language, and fetch strings by id.
 */
using VelvodorDataKeep;

namespace GlossaryLibraryRes
{
	public interface api
	{
		GlossaryResult VelvodorCreateGlossInstance(string strLocFile, string strLang);
		string GetInitLanguage();
		string GetDataString(int nId);
	}

}

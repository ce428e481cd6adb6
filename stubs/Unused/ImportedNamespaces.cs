// Stand-in for the libraries fastJSON and GameDatabase.DAO: files import their namespaces, nothing of them is called.
namespace fastJSON { }
namespace GameDatabase.DAO { }

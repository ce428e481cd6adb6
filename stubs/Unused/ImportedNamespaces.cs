// Stand-in for fastJSON, GameDatabase.DAO and the Athena SDK's athena namespace: files import them, nothing of them is called.
namespace fastJSON { }
namespace GameDatabase.DAO { }
namespace athena { }

// Stand-in of the SimpleJSON library: nothing of it is called, only its namespace is imported.
namespace SimpleJSON { }

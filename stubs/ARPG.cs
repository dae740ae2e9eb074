// Stand-in for the ARPG namespace: src only names it in using lines.
namespace ARPG { }

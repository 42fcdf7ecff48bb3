// Stand-in COM release, second half: the code also calls System.Runtime.InteropServices.Marshal.ReleaseComObject by its full
// name, which telteZo.Marshal cannot catch; this tool rewrites those calls (and the class token of such calls with a dynamic
// argument) in the built assembly to telteZo.Marshal (Office.dll).
// Usage: ComRelease.exe <assembly to rewrite> <Office.dll>
using System;
using System.IO;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;

namespace ComRelease
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string target = args[0], office = args[1];
            var resolver = new DefaultAssemblyResolver();
            resolver.AddSearchDirectory(Path.GetDirectoryName(Path.GetFullPath(target)));
            resolver.AddSearchDirectory(Path.GetDirectoryName(Path.GetFullPath(office)));
            bool symbols = File.Exists(Path.ChangeExtension(target, ".pdb"));
            var bytes = File.ReadAllBytes(target);
            var pdb = symbols ? File.ReadAllBytes(Path.ChangeExtension(target, ".pdb")) : null;
            int count = 0;
            using (var asm = AssemblyDefinition.ReadAssembly(new MemoryStream(bytes), new ReaderParameters { AssemblyResolver = resolver, ReadSymbols = symbols, SymbolStream = symbols ? new MemoryStream(pdb) : null }))
            using (var officeAsm = AssemblyDefinition.ReadAssembly(office))
            {
                var stand = officeAsm.MainModule.GetType("telteZo.Marshal");
                var module = asm.MainModule;
                foreach (var type in module.GetTypes())
                    foreach (var method in type.Methods.Where(m => m.HasBody))
                        foreach (var ins in method.Body.Instructions)
                        {
                            // A call with a dynamic argument names the class by its token: that binds to telteZo.Marshal too.
                            if (ins.OpCode == OpCodes.Ldtoken && ins.Operand is TypeReference token && token.FullName == "System.Runtime.InteropServices.Marshal")
                            {
                                ins.Operand = module.ImportReference(stand);
                                count++;
                                continue;
                            }
                            if (ins.OpCode != OpCodes.Call || !(ins.Operand is MethodReference called))
                                continue;
                            if (called.DeclaringType.FullName != "System.Runtime.InteropServices.Marshal" || (called.Name != "ReleaseComObject" && called.Name != "FinalReleaseComObject"))
                                continue;
                            ins.Operand = module.ImportReference(stand.Methods.Single(m => m.Name == called.Name));
                            count++;
                        }
                if (count > 0)
                    asm.Write(target, new WriterParameters { WriteSymbols = symbols });
            }
            Console.WriteLine("ComRelease: " + count + " calls in " + Path.GetFileName(target) + " now go to telteZo.Marshal");
            return 0;
        }
    }
}
